// The host's part of Unity: builds the first scene, StartingScreen, from the game's own classes, as the
// scene file would (objects, components and the field values the scripts read). No game logic lives here.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class StartingScreenScene
{
    /// <summary>The languages the scene's pickers list, with their locale codes.</summary>
    public static readonly (string name, string code)[] Languages =
    {
        ("English", "en"), ("Português", "pt-BR"), ("Español", "es"), ("Français", "fr"), ("Deutsch", "de")
    };

    static readonly List<GameObject> building = new List<GameObject>();

    /// <summary>A scene object: made inactive so its fields can be set before Awake, as a scene load does.</summary>
    public static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        building.Add(go);
        return go;
    }

    /// <summary>Activates what Make built, in order: Awake and OnEnable run now, Start on the first frame.</summary>
    public static void Activate()
    {
        foreach (GameObject go in building.ToArray()) go.SetActive(true);
        building.Clear();
    }

    public static InputActionAsset MakeActions()
    {
        var actions = ScriptableObject.CreateInstance<InputActionAsset>();
        actions.AddActionMap("Player");
        actions.AddActionMap("UI");
        return actions;
    }

    /// <summary>The managers that live for the whole run (DontDestroyOnLoad), in the order their Awakes need.</summary>
    public static void BuildPersistentManagers()
    {
        if (LocalizationSettings.AvailableLocales.Locales.Count == 0)
            foreach (var language in Languages) LocalizationSettings.AvailableLocales.Locales.Add(Locale.CreateLocale(language.code));
        Make("SteamManager", typeof(SteamManager));
        Make("SaveStateManager", typeof(SaveStateManager));
        Make("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>().actions = MakeActions();
        Make("SteamStatsManager", typeof(SteamStatsManager));
        Make("MenuMusicManager", typeof(MenuMusicManager)).GetComponent<MenuMusicManager>().menuMusicRef = "event:/Music/MainMenu";
        GameplayManager gameplay = Make("GameplayManager", typeof(GameplayManager)).GetComponent<GameplayManager>();
        // One info asset per merchant type; their chances are loaded from the save at Start.
        foreach (MerchantType type in Enum.GetValues(typeof(MerchantType)))
        {
            var info = ScriptableObject.CreateInstance<MerchantInfo>();
            info.merchantType = type;
            gameplay.merchantsInfo.Add(info);
        }
        foreach (ShipMerchantType type in Enum.GetValues(typeof(ShipMerchantType)))
        {
            var info = ScriptableObject.CreateInstance<ShipMerchantInfo>();
            info.merchantType = type;
            gameplay.shipMerchantsInfo.Add(info);
        }
        Activate();
    }

    /// <summary>The camera and canvas every menu scene has, which SettingsManager.CheckAspectRatio looks up.</summary>
    public static GameObject BuildCameraAndCanvas()
    {
        GameObject camera = Make("Main Camera", typeof(Camera), typeof(PixelPerfectCamera));
        camera.tag = "MainCamera";
        GameObject canvas = Make("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(AspectRatioFitter), typeof(BlackBarHolder));
        canvas.GetComponent<BlackBarHolder>().blackBars.Add(Child(canvas, "BlackBar"));
        return canvas;
    }

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static SceneTransitionManager BuildTransition(GameObject canvas)
    {
        GameObject go = Child(canvas, "SceneTransition");
        go.AddComponent<Animator>();
        SceneTransitionManager transition = go.AddComponent<SceneTransitionManager>();
        transition.blackScreen = Child(canvas, "BlackScreen", typeof(Image)).GetComponent<Image>();
        return transition;
    }

    /// <summary>Builds StartingScreen: the start menu (play, settings, credits, quit) and the language picker.</summary>
    public static StartingScreenManager BuildStartingScreen()
    {
        SceneManager.SetActiveSceneName("StartingScreen");
        GameObject canvas = BuildCameraAndCanvas();
        GameObject managerObject = Make("StartingScreenManager", typeof(PlayerInput), typeof(SoundEffectsManager), typeof(UIButtonManager));
        StartingScreenManager manager = managerObject.AddComponent<StartingScreenManager>();
        var playerInput = managerObject.GetComponent<PlayerInput>();
        playerInput.actions = MakeActions();
        playerInput.SwitchCurrentControlScheme("Keyboard&Mouse");
        manager.playerInput = playerInput;
        manager.soundEffectsManager = managerObject.GetComponent<SoundEffectsManager>();
        manager.buttomManager = managerObject.GetComponent<UIButtonManager>();
        manager.buttomManager.buttons = new List<UIButton>();
        manager.sceneTransitionManager = BuildTransition(canvas);

        GameObject cursor = Child(canvas, "Crosshair", typeof(CrosshairUI));
        manager.crosshairCursor = cursor.GetComponent<CrosshairUI>();
        manager.crosshairCursor.cursorVisual = Child(cursor, "CursorVisual", typeof(Image)).transform;

        manager.languageMenu = Child(canvas, "LanguageMenu");
        manager.languageOptionText = Child(manager.languageMenu, "LanguageText", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        foreach (var language in Languages) manager.languageOptions.Add(language.name);
        manager.languageOptionText.text = manager.languageOptions[0];

        manager.startMenu = Child(canvas, "StartMenu");
        manager.selector = Child(manager.startMenu, "Selector", typeof(Image));
        var actions = new UnityEngine.Events.UnityAction[] { manager.StartGame, manager.GoToSettings, manager.ShowCredits, manager.ExitGame };
        string[] labels = { "Play", "Settings", "Credits", "Quit" };
        for (int i = 0; i < actions.Length; i++)
        {
            GameObject optionObject = Child(manager.startMenu, labels[i], typeof(TextMeshProUGUI), typeof(LocalizeStringEvent));
            optionObject.GetComponent<TextMeshProUGUI>().text = labels[i];
            optionObject.transform.localPosition = new Vector3(0f, -i, 0f); // the menu's rows, one under the other
            UIOption option = optionObject.AddComponent<UIOption>();
            option.menuManager = manager;
            option.optionIndex = i;
            option.normalColor = Color.white;
            option.selectedColor = Color.cyan;
            option.onMyOwnEvent.AddListener(actions[i]);
            manager.options.Add(option);
        }
        Activate();
        return manager;
    }
}
