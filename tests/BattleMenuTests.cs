using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;
using static BattleMenuScene;
using static HeroScene;

/// <summary>The menus inside a stage (pause menu: settings and tutorial overlays, stats panel) and the CharacterSelection tutorial browser.</summary>
public class BattleMenuTests : GameTest
{
    [Fact]
    public void PauseSettingsOpenOverThePauseMenuAndCancelOrStartCloseOnlyTheOverlay()
    {
        (StageScene stage, SettingsScreen settings, _) = EnterPaused();
        Character hero = stage.Player;
        PauseMenuManager pause = stage.ui.pauseMenuManager;

        hero.Choose(Settings);
        Assert.True(settings.manager.gameObject.activeSelf);
        Assert.True(pause.options[Resume].isDeactivated);
        settings.manager.TransitionFinished();
        Frames(1);

        // Inside the overlay the input drives the settings: Select enters the Game category, Back leaves it.
        hero.OnSelectUI(Press());
        hero.Nav(0f, -1f);
        Assert.Equal("DamageNumbers", settings.game.optionNameText.text);
        hero.Back();
        Assert.True(settings.manager.gameObject.activeSelf);

        // Back on the category list closes the overlay (no scene change in battle); the pause menu stays.
        hero.Back();
        settings.manager.TransitionFinished();
        Assert.False(settings.manager.gameObject.activeSelf);
        Assert.False(pause.options[Resume].isDeactivated);
        Assert.Equal(StageScene.StageName, SceneManager.GetActiveScene().name);
        Assert.Equal(0f, Time.timeScale);

        // Start with the overlay open closes the overlay only; a second Start resumes.
        hero.OnSelectUI(Press());
        settings.manager.TransitionFinished();
        hero.OnPressStart(Press());
        settings.manager.TransitionFinished();
        Assert.False(settings.manager.gameObject.activeSelf);
        Assert.True(pause.gameObject.activeSelf);
        hero.OnPressStart(Press());
        pause.TransitionFinished();
        Assert.Equal(1f, Time.timeScale);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void InBattleGraphicsAndAccessibilityChoicesApplyToTheStageAtOnce()
    {
        (StageScene stage, SettingsScreen settings, _) = EnterPaused();
        Character hero = stage.Player;
        PixelPerfectCamera pixelCamera = stage.manager.mainCamera.GetComponent<PixelPerfectCamera>();
        Assert.True(pixelCamera.enabled);
        Assert.False(hero.accessibilityOutline.activeSelf);
        hero.Choose(Settings);
        settings.manager.TransitionFinished();
        Frames(1);

        // Graphics → Pixel perfect → Off: the stage camera stops pixel-perfect rendering.
        hero.Nav(0f, -1f);
        hero.OnSelectUI(Press());
        hero.Nav(0f, -1f, 2);
        hero.Nav(1f, 0f);
        hero.OnSelectUI(Press());
        Assert.False(pixelCamera.enabled);
        hero.Back();

        // Accessibility → Character outline → On: the hero's outline shows.
        hero.Nav(0f, -1f, 3);
        hero.OnSelectUI(Press());
        hero.OnSelectUI(Press());
        Assert.True(hero.accessibilityOutline.activeSelf);
        Assert.True(SettingsManager.instance.LoadAccessibilityCharacterOutlineSetting());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void PauseTutorialBrowserTakesTheInputUntilBackReturnsToThePauseMenu()
    {
        (StageScene stage, _, TutorialMenuManager tutorial) = EnterPaused();
        Character hero = stage.Player;
        PauseMenuManager pause = stage.ui.pauseMenuManager;

        hero.Choose(Tutorial);
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.True(pause.options[Retry].isDeactivated);
        tutorial.TransitionFinished();
        Frames(1);

        // Down moves through the tutorials, not the pause options; Select does not pick a pause option.
        hero.Nav(0f, -1f, 2);
        Assert.True(tutorial.tutorialNotFound.gameObject.activeSelf);
        hero.OnSelectUI(Press());
        Assert.False(pause.confirmationPanel.activeSelf);

        hero.Back();
        tutorial.TransitionFinished();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.True(pause.gameObject.activeSelf);
        Assert.False(pause.options[Retry].isDeactivated);

        // The pause menu's cursor is still on Tutorial: Select opens it again.
        hero.OnSelectUI(Press());
        Assert.True(tutorial.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AutoSkillsAreNeitherSavedNorRestoredOnceTheyAreNotKeptBetweenRuns()
    {
        (StageScene stage, SettingsScreen settings, _) = EnterPaused();
        Character hero = stage.Player;
        MakeSlotsAutoToggable(stage.ui);
        stage.ui.specialAttackIndicator.ToggleAuto();
        SettingsManager.instance.SaveSkillsAutoSetting(new List<ActionIndicator> { stage.ui.skillIndicators[0], stage.ui.skillIndicators[1],
            stage.ui.skillIndicators[2], stage.ui.skillIndicators[3], stage.ui.skillIndicators[4], stage.ui.specialAttackIndicator }, CharacterClass.Sculptor);

        // Pause → Settings → Game → "Skill auto between runs" → Off, back to the pause menu.
        hero.Choose(Settings);
        settings.manager.TransitionFinished();
        Frames(1);
        hero.OnSelectUI(Press());
        hero.Nav(0f, -1f, 3);
        hero.Nav(1f, 0f);
        hero.OnSelectUI(Press());
        Assert.True(SettingsManager.instance.LoadAutoBetweenRunsSetting());
        hero.Back();
        hero.Back();
        settings.manager.TransitionFinished();

        // The special is taken off auto, then Retry: the old choice (special on auto) stays saved as it was...
        stage.ui.specialAttackIndicator.ToggleAuto();
        StageScene next = null;
        SceneManager.BuildScene = name => { next = StageScene.Build(1, 100f); MakeSlotsAutoToggable(next.ui); StartingScreenScene.Activate(); };
        hero.Nav(0f, -1f, Retry - Settings);
        hero.OnSelectUI(Press());
        hero.OnSelectUI(Press());
        Assert.True(SettingsManager.instance.LoadSkillsAutoSettings(CharacterClass.Sculptor)[5]);

        // ...and is not applied to the next run.
        stage.manager.sceneTransitionManager.FinishedTransition();
        Frames(3);
        Assert.NotNull(next);
        Assert.False(next.ui.specialAttackIndicator.isAutoActivated);
        Assert.False(next.Part<CharacterSkillManager>().IsSpecialSkillAuto());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void StatsPanelAddsTheRunsGainsToThePermanentBuffsAndCapsCriticalChanceAtAHundred()
    {
        (StageScene stage, _, _) = EnterPaused(() =>
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.1f);
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.25f);
        });
        StatsPanel panel = stage.ui.statsPanel;
        Assert.Equal("+10.0%", panel.attackSpeedValue.text);
        Assert.Equal("+25.0%", panel.goldBonusValue.text);

        // A buff picked up in the run adds to what the village gave; when it wears off the panel goes back.
        stage.Player.IncreaseStatus(StatName.AttackSpeed, 0.05f, true);
        Assert.Equal("+15.0%", panel.attackSpeedValue.text);
        stage.Player.DecreaseStatus(StatName.AttackSpeed, 0.05f);
        Assert.Equal("+10.0%", panel.attackSpeedValue.text);

        stage.Player.IncreaseStatus(StatName.CriticalChance, 2f);
        Assert.Equal("100.0%", panel.criticalChanceValue.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void BlockChanceAboveTheSixtyPercentCapIsKeptAsideAndGivenBackAsBuffsEnd()
    {
        (StageScene stage, _, _) = EnterPaused();
        Character hero = stage.Player;
        StatsPanel panel = stage.ui.statsPanel;

        // Three buffs stack to 90 %: the panel (and the hero) stop at 60 %.
        hero.IncreaseStatus(StatName.BlockChance, 0.5f);
        hero.IncreaseStatus(StatName.BlockChance, 0.2f);
        hero.IncreaseStatus(StatName.BlockChance, 0.2f);
        Assert.Equal("60.0%", panel.blockChanceValue.text);

        // As the two last ones end, the chance comes back to what the first one gives.
        hero.DecreaseStatus(StatName.BlockChance, 0.2f);
        Assert.Equal("60.0%", panel.blockChanceValue.text);
        hero.DecreaseStatus(StatName.BlockChance, 0.2f);
        Assert.Equal("50.0%", panel.blockChanceValue.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void CharacterSelectionTutorialBrowserOpensOnItsButtonAndCancelClosesItBeforeLeaving()
    {
        CharacterSelectionScene.Screen screen = EnterCharacterSelection(out TutorialMenuManager tutorial);
        CharacterSelectionScreenManager manager = screen.manager;

        manager.OnOpenTutorial(Press());
        Assert.True(tutorial.gameObject.activeSelf);
        tutorial.TransitionFinished();
        Frames(1);

        // While it is open the stick browses tutorials (the hero stays), and Select starts no fight.
        manager.OnNavigateUI(MapScene.Stick(0f, -1f));
        Assert.True(tutorial.tutorialNotFound.gameObject.activeSelf);
        Assert.Equal(CharacterClass.Chef, GameplayManager.instance.GetChosenClass());
        manager.OnSelectUI(Press());
        Assert.False(manager.IsChangingScene());

        // Cancel closes the browser only; a second Cancel leaves the screen.
        manager.OnGoBack(Press());
        tutorial.TransitionFinished();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.False(manager.IsChangingScene());
        manager.OnGoBack(Press());
        Assert.True(manager.IsChangingScene());
        AssertNoScriptExceptions();
    }
}
