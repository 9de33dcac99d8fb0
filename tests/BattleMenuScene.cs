// Helpers for the menus inside a stage (pause menu's settings and tutorial overlays, stats panel): the stage
// as HeroScene enters it, plus the two overlays the stage canvas carries, built from the menu scenes' builders.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HeroScene;

public static class BattleMenuScene
{
    /// <summary>Pause options as StageScene lists them.</summary>
    public const int Resume = 0, Settings = 1, Tutorial = 2, Retry = 3, Exit = 4;

    /// <summary>
    /// Boots (with the settings screen's input asset), enters the stage, adds the in-battle settings overlay
    /// (SettingsScreenManager with isBattleScreen, its category panels under it, hidden) and the tutorial browser
    /// (isInsideRun), then pauses with Start.
    /// </summary>
    public static (StageScene stage, SettingsScreen settings, TutorialMenuManager tutorial) EnterPaused(System.Action beforeEnter = null)
    {
        MenuScenes.Boot();
        beforeEnter?.Invoke();
        StageScene stage = Enter();
        AddTooltip(stage.ui);
        GameObject stageCanvas = stage.ui.transform.parent.gameObject;

        // The settings screen's own builder, moved under its manager so the overlay hides as one piece; its
        // camera is the settings scene's, not the stage's, and goes.
        SettingsScreen settings = MenuScenes.BuildSettingsScreen();
        SceneManager.SetActiveSceneName(StageScene.StageName);
        foreach (Camera camera in Object.FindObjectsOfType<Camera>())
            if (camera != stage.manager.mainCamera) Object.DestroyImmediate(camera.gameObject);
        GameObject overlay = settings.manager.gameObject;
        settings.manager.optionNameText.transform.parent.SetParent(overlay.transform, false);
        overlay.transform.SetParent(stageCanvas.transform, false);
        overlay.SetActive(false);
        settings.manager.isBattleScreen = true;
        stage.ui.settingsMenuManager = settings.manager;

        TutorialMenuManager tutorial = MenuScenes.BuildTutorialMenu(stageCanvas, pagesPerTutorial: 1);
        tutorial.isInsideRun = true;
        stage.ui.tutorialMenuManager = tutorial;

        stage.Player.OnPressStart(Press());
        EngineLoop.Step(1f / 60f);
        stage.ui.pauseMenuManager.TransitionFinished();
        Assert.Equal(0f, Time.timeScale);
        return (stage, settings, tutorial);
    }

    /// <summary>One push of the stick (or arrow key) and its release, through the hero's UI input.</summary>
    public static void Nav(this Character hero, float x, float y, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            hero.OnNavigateUI(Press(new Vector2(x, y)));
            hero.OnNavigateUI(Press(Vector2.zero));
            EngineLoop.Step(1f / 60f);
        }
    }

    /// <summary>Picks a pause option with the stick and Select.</summary>
    public static void Choose(this Character hero, int option)
    {
        hero.Nav(0f, -1f, option);
        hero.OnSelectUI(Press());
    }

    public static void Back(this Character hero) => hero.OnGoBackUI(Press());

    /// <summary>CharacterSelectionScreen (as the map leaves it) with its tutorial browser, opened there by OnOpenTutorial.</summary>
    public static CharacterSelectionScene.Screen EnterCharacterSelection(out TutorialMenuManager tutorial)
    {
        StartingScreenScene.BuildPersistentManagers();
        GameplayManager.instance.SetChosenArea(MapScene.AreaName, MapScene.AreaIndex);
        GameplayManager.instance.SetChosenStage("Grasslands_1", 0, StageBuff.None);
        TutorialMenuManager menu = null;
        CharacterSelectionScene.Screen screen = CharacterSelectionScene.Build(s =>
        {
            menu = MenuScenes.BuildTutorialMenu(s.parts.canvas, pagesPerTutorial: 1);
            menu.characterSelectScreenManager = s.manager;
            s.manager.tutorialMenuManager = menu;
        });
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        tutorial = menu;
        return screen;
    }
}
