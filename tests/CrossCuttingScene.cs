// Scene builders for the cross-cutting jobs (save/load, Steam, localization QA, control scheme, aspect ratio).
using System.IO;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the start of the cross-cutting tests with StartingScreenScene's builders and reads back
/// what those tests check. Boot lays down camera, canvas and persistent managers; Restart clears
/// the engine and boots again, so only what was written to disk carries over. SaveFile and Achieved
/// read the per-account save path and Steam's achievement flags. BuildLocalizationQA names the
/// scene, makes sure locales exist, makes the persistent managers, wires LocalizationQAManager with
/// its input, cursor, language menu and four start options, and activates the scene last.
/// </summary>
public static class CrossCuttingScene
{
    /// <summary>A menu scene's camera and canvas, then the persistent managers, as the first scene holds them.</summary>
    public static void Boot()
    {
        StartingScreenScene.BuildCameraAndCanvas();
        StartingScreenScene.BuildPersistentManagers();
    }

    /// <summary>Quits the game (every object goes, Steam shuts down) and starts it again on the same data folder.</summary>
    public static void Restart()
    {
        EngineLoop.Reset();
        // Boot runs on an emptied engine, so every manager is made anew and loads from the files
        // left behind.
        Boot();
    }

    /// <summary>Where SaveStateManager keeps a save file for the signed-in Steam account.</summary>
    public static string SaveFile(string name) =>
        Path.Combine(Application.persistentDataPath, SteamUser.GetSteamID().GetAccountID().ToString(), name);

    public static bool Achieved(string name)
    {
        // Only the out flag is returned, as Steam reports it for the named achievement.
        SteamUserStats.GetAchievement(name, out bool achieved);
        return achieved;
    }

    /// <summary>The localization QA entry scene: the persistent managers (SaveStateManager in localization mode, as
    /// the QA build's prefab sets it) and LocalizationQAManager with its language picker and start menu.</summary>
    public static LocalizationQAManager BuildLocalizationQA()
    {
        // The scene is named before anything is built in it.
        SceneManager.SetActiveSceneName("LocalizationQA");
        // Locales are added only when none exist, so building twice does not add each language
        // code twice.
        if (LocalizationSettings.AvailableLocales.Locales.Count == 0)
            foreach (var language in StartingScreenScene.Languages)
                LocalizationSettings.AvailableLocales.Locales.Add(UnityEngine.Localization.Locale.CreateLocale(language.code));
        GameObject canvas = StartingScreenScene.BuildCameraAndCanvas();
        StartingScreenScene.Make("SteamManager", typeof(SteamManager));
        // Localization mode is set before Activate wakes the manager.
        StartingScreenScene.Make("SaveStateManager", typeof(SaveStateManager)).GetComponent<SaveStateManager>().isLocalizationMode = true;
        StartingScreenScene.Make("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>().actions = StartingScreenScene.MakeActions();
        StartingScreenScene.Make("SteamStatsManager", typeof(SteamStatsManager));
        StartingScreenScene.Make("MenuMusicManager", typeof(MenuMusicManager)).GetComponent<MenuMusicManager>().menuMusicRef = "event:/Music/MainMenu";
        StartingScreenScene.Make("GameplayManager", typeof(GameplayManager));

        // One object carries the input, sound and button components that the QA manager reads back
        // by GetComponent.
        GameObject managerObject = StartingScreenScene.Make("LocalizationQAManager", typeof(PlayerInput), typeof(SoundEffectsManager), typeof(UIButtonManager));
        LocalizationQAManager manager = managerObject.AddComponent<LocalizationQAManager>();
        manager.playerInput = managerObject.GetComponent<PlayerInput>();
        // This gets its own action asset, apart from the one SettingsManager was given.
        manager.playerInput.actions = StartingScreenScene.MakeActions();
        manager.playerInput.SwitchCurrentControlScheme("Keyboard&Mouse");
        manager.soundEffectsManager = managerObject.GetComponent<SoundEffectsManager>();
        manager.buttomManager = managerObject.GetComponent<UIButtonManager>();
        manager.buttomManager.buttons = new System.Collections.Generic.List<UIButton>();
        manager.sceneTransitionManager = StartingScreenScene.BuildTransition(canvas);
        GameObject cursor = StartingScreenScene.Child(canvas, "Crosshair", typeof(CrosshairUI));
        manager.crosshairCursor = cursor.GetComponent<CrosshairUI>();
        // The crosshair's visual is a child transform, so it can move apart from the crosshair
        // object.
        manager.crosshairCursor.cursorVisual = StartingScreenScene.Child(cursor, "CursorVisual", typeof(Image)).transform;

        manager.languageMenu = StartingScreenScene.Child(canvas, "LanguageMenu");
        manager.languageOptionText = StartingScreenScene.Child(manager.languageMenu, "LanguageText", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // Option names follow the same order as the locales added above.
        foreach (var language in StartingScreenScene.Languages) manager.languageOptions.Add(language.name);
        manager.startMenu = StartingScreenScene.Child(canvas, "StartMenu");
        manager.selector = StartingScreenScene.Child(manager.startMenu, "Selector", typeof(Image));
        // This order fixes each option's index: 0 starts the game, 1 opens settings, 2 shows
        // credits, 3 exits.
        var actions = new UnityEngine.Events.UnityAction[] { manager.StartGame, manager.GoToSettings, manager.ShowCredits, manager.ExitGame };
        for (int i = 0; i < actions.Length; i++)
        {
            UIOption option = StartingScreenScene.Child(manager.startMenu, "Option" + i, typeof(TextMeshProUGUI), typeof(UnityEngine.Localization.Components.LocalizeStringEvent)).AddComponent<UIOption>();
            option.menuManager = manager;
            option.optionIndex = i;
            // A click on the option fires its action through onMyOwnEvent.
            option.onMyOwnEvent.AddListener(actions[i]);
            manager.options.Add(option);
        }
        // Activation comes last, so every field set above is in place when the components wake.
        StartingScreenScene.Activate();
        return manager;
    }
}
