using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HeroScene;
using static BattleMenuScene;

public class HeroPauseTests : GameTest
{
    static (StageScene, PauseMenuManager) Paused()
    {
        StageScene stage = Enter();
        AddTooltip(stage.ui);
        MakeSlotsAutoToggable(stage.ui);
        stage.Player.GetSkill(ProtectionIdolSkill);

        // Start pauses: time stops and the hero's input goes to the menu.
        stage.Player.OnPressStart(Press());
        PauseMenuManager pause = stage.ui.pauseMenuManager;
        pause.TransitionFinished();
        Frames(1); // the menu's first frame: Start puts the selector on Resume
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("UI", stage.Player.GetPlayerInput().currentActionMap.name);
        return (stage, pause);
    }

    [Fact]
    public void PauseLetsTheSkillsBeReorderedThenResumes()
    {
        (StageScene stage, PauseMenuManager pause) = Paused();
        Character hero = stage.Player;

        // Skill tab: pick up the skill in slot 1, carry it two slots right, drop it there.
        hero.OnSwapMenuUI(Press());
        hero.OnSpecialActionUI(Press());
        hero.OnNavigateUI(Press(new Vector2(1f, 0f)));
        hero.OnNavigateUI(Press(Vector2.zero));
        hero.OnNavigateUI(Press(new Vector2(1f, 0f)));
        hero.OnSelectUI(Press());
        Assert.True(hero.IsActiveSkillSlotEmpty(0));
        Assert.Equal(10, stage.ui.skillIndicators[2].GetSkillID());

        // Back to the options; Resume hides the menu and the game runs again when the animation ends.
        hero.OnSwapMenuUI(Press());
        hero.OnSelectUI(Press());
        pause.TransitionFinished();
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Player", hero.GetPlayerInput().currentActionMap.name);
        AssertNoScriptExceptions();
    }

    static void AssertOn(GameObject selector, UIOption option) => Assert.Equal(option.transform.position, selector.transform.position);

    [Fact]
    public void TheConfirmationPanelOpensOnYesAndClosesOnResumeWhichSelectThenFires()
    {
        (StageScene stage, PauseMenuManager pause) = Paused();
        Character hero = stage.Player;

        // Retry, then No: the panel closes with the selector on Resume.
        hero.Choose(Retry);
        hero.Nav(0f, -1f);
        hero.OnSelectUI(Press());
        Assert.False(pause.confirmationPanel.activeSelf);
        AssertOn(pause.selector, pause.options[Resume]);

        // Exit opens the panel on Yes again; No, then Back closes it on Resume, and Select resumes.
        hero.Choose(Exit);
        AssertOn(pause.confirmationSelector, pause.confirmationOptions[0]);
        hero.Nav(0f, -1f);
        hero.Back();
        Assert.False(pause.confirmationPanel.activeSelf);
        AssertOn(pause.selector, pause.options[Resume]);
        hero.OnSelectUI(Press());
        pause.TransitionFinished();
        Assert.Equal(1f, Time.timeScale);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void LeavingTheSkillTabsPutsTheSelectorOnResumeAndDropsACarriedSkill()
    {
        (StageScene stage, PauseMenuManager pause) = Paused();
        Character hero = stage.Player;

        // On Exit, to the skill tab; pick up the skill in slot 0 and swap back: the drag ends, the selector is on Resume.
        hero.Nav(0f, -1f, Exit);
        hero.OnSwapMenuUI(Press());
        hero.OnSpecialActionUI(Press());
        hero.OnSwapMenuUI(Press());
        Assert.False(stage.ui.swapSkillIndicator.gameObject.activeSelf);
        AssertOn(pause.selector, pause.options[Resume]);

        // Back in the skill tab, Select on slot 1 drops nothing there.
        hero.OnSwapMenuUI(Press());
        hero.Nav(1f, 0f);
        hero.OnSelectUI(Press());
        Assert.Equal(10, stage.ui.skillIndicators[0].GetSkillID());

        // With a passive learned (a copy of the pool's, as a level-up offers it), from Exit through the skill and
        // passive tabs: back on Resume, which Select fires.
        hero.OnSwapMenuUI(Press());
        hero.Nav(0f, -1f, Exit);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        var skills = stage.Part<CharacterSkillManager>();
        skills.AddNewSkill(Object.Instantiate(skills.characterSkills.Find(s => s is MarbleMastery)));
        hero.OnSwapMenuUI(Press());
        hero.OnSwapMenuUI(Press());
        hero.OnSwapMenuUI(Press());
        AssertOn(pause.selector, pause.options[Resume]);
        hero.OnSelectUI(Press());
        pause.TransitionFinished();
        Assert.Equal(1f, Time.timeScale);
        AssertNoScriptExceptions();
    }

    [Theory]
    [InlineData(3, StageScene.StageName)]
    [InlineData(4, StageScene.AreaName)]
    public void RetryReloadsTheStageAndExitGoesToTheAreaMapOnceConfirmed(int option, string scene)
    {
        (StageScene stage, PauseMenuManager pause) = Paused();
        bool built = false;
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); built = true; };

        pause.options[option].OnClick();
        Assert.True(pause.confirmationPanel.activeSelf);
        stage.Player.OnSelectUI(Press());
        stage.manager.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.True(built);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        AssertNoScriptExceptions();
    }
}
