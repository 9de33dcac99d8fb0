using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HeroScene;

public class HeroPauseTests : GameTest
{
    /// <summary>
    /// This builds a stage, gives the hero a skill so the skill tab has one to move, opens the
    /// pause menu and checks the paused state.
    /// </summary>
    static (StageScene, PauseMenuManager) Paused()
    {
        StageScene stage = Enter();
        AddTooltip(stage.ui);
        MakeSlotsAutoToggable(stage.ui);
        stage.Player.GetSkill(ProtectionIdolSkill);

        // Start pauses: time stops and the hero's input goes to the menu.
        stage.Player.OnPressStart(Press());
        PauseMenuManager pause = stage.ui.pauseMenuManager;
        // The end of the opening animation is signalled here, as its clip would do.
        pause.TransitionFinished();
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
        // The stick goes back to zero between the two pushes so each one counts as a separate
        // step.
        hero.OnNavigateUI(Press(new Vector2(1f, 0f)));
        hero.OnNavigateUI(Press(Vector2.zero));
        hero.OnNavigateUI(Press(new Vector2(1f, 0f)));
        hero.OnSelectUI(Press());
        // The first slot is index 0. It is now empty, and indicator 2 shows the carried skill.
        Assert.True(hero.IsActiveSkillSlotEmpty(0));
        Assert.Equal(10, stage.ui.skillIndicators[2].GetSkillID());

        // Back to the options; Resume hides the menu and the game runs again when the animation ends.
        hero.OnSwapMenuUI(Press());
        // Select on the options tab picks Resume here.
        hero.OnSelectUI(Press());
        pause.TransitionFinished();
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Player", hero.GetPlayerInput().currentActionMap.name);
        AssertNoScriptExceptions();
    }

    [Theory]
    [InlineData(3, StageScene.StageName)]
    [InlineData(4, StageScene.AreaName)]
    public void RetryReloadsTheStageAndExitGoesToTheAreaMapOnceConfirmed(int option, string scene)
    {
        (StageScene stage, PauseMenuManager pause) = Paused();
        bool built = false;
        // Any scene load builds only a camera and canvas. The flag shows a load really happened.
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); built = true; };

        // Options 3 and 4 are Retry and Exit, and each asks for confirmation before it acts.
        pause.options[option].OnClick();
        Assert.True(pause.confirmationPanel.activeSelf);
        stage.Player.OnSelectUI(Press());
        stage.manager.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.True(built);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        // Leaving through a scene change has to restore normal time as well.
        Assert.Equal(1f, Time.timeScale);
        AssertNoScriptExceptions();
    }
}
