// Builds the menu scenes of the settings/credits/tutorial/restore-save group from the game's own classes, as
// their scene files would: objects, components and the field values the scripts read. No game logic lives here.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Samples.RebindUI;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The SettingsScreen scene's manager and its six category panels.</summary>
public class SettingsScreen
{
    /// <summary>
    /// The fields are filled by BuildSettingsScreen so a test can reach each panel directly instead
    /// of searching the scene for it.
    /// </summary>
    public SettingsScreenManager manager;
    public GameSettingsCategoryManager game;
    public GraphicsSettingsCategoryManager graphics;
    public SoundSettingsCategoryManager sound;
    public ControlsSettingsCategoryManager controls;
    public AcessibilitySettingsCategoryManager accessibility;
    public SystemCategoryManager system;
    /// <summary>
    /// The keyboard Dash rebind button (binding index 0); the gamepad one is built as well but not
    /// kept here.
    /// </summary>
    public RebindButtonAction keyboardDash;
}

public static class MenuScenes
{
    /// <summary>
    /// Every menu option and settings choice gets these two colors, and SelectedChoice finds the
    /// selected choice by comparing text color with Selected, so the two colors must stay
    /// different.
    /// </summary>
    public static readonly Color Normal = Color.white, Selected = Color.cyan;

    /// <summary>The game's input actions asset as loaded at launch (defaults, no overrides).</summary>
    public static InputActionAsset Actions;
    /// <summary>
    /// Set only by Boot. BuildSettingsScreen and BuildCreditsScreen read Actions, and every rebind
    /// button references Dash, so Boot has to run before either of them.
    /// </summary>
    public static InputAction Dash;

    /// <summary>Starts the game: the persistent managers, with the input asset holding Player/Dash (keyboard, gamepad).</summary>
    public static void Boot()
    {
        // Boot makes a new asset on every call, so Actions and Dash always point at the latest
        // one.
        Actions = StartingScreenScene.MakeActions();
        // The keyboard binding is added first and the gamepad binding second. That gives them
        // binding indices 0 and 1, which RebindChoice's callers rely on.
        Dash = Actions.FindActionMap("Player").AddAction("Dash", "<Keyboard>/space");
        Dash.AddBinding("<Gamepad>/buttonSouth");
        // Locales are added only when the list is empty, so a second Boot doesn't add each
        // language twice.
        if (LocalizationSettings.AvailableLocales.Locales.Count == 0)
            foreach (var language in StartingScreenScene.Languages) LocalizationSettings.AvailableLocales.Locales.Add(Locale.CreateLocale(language.code));
        StartingScreenScene.Make("SteamManager", typeof(SteamManager));
        StartingScreenScene.Make("SaveStateManager", typeof(SaveStateManager));
        // The settings manager gets the same asset the menus use, so changes made through one are
        // seen by the other.
        StartingScreenScene.Make("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>().actions = Actions;
        StartingScreenScene.Make("SteamStatsManager", typeof(SteamStatsManager));
        StartingScreenScene.Make("MenuMusicManager", typeof(MenuMusicManager)).GetComponent<MenuMusicManager>().menuMusicRef = "event:/Music/MainMenu";
        StartingScreenScene.Make("GameplayManager", typeof(GameplayManager));
        // Each manager's fields are assigned before this Activate call, so whatever it starts
        // finds them already set.
        StartingScreenScene.Activate();
    }

    /// <summary>Builds the named menu scene when SceneManager loads it.</summary>
    public static void BuildOnLoad(string name)
    {
        // Only these three scene names get a full build. Any other name, such as a stage or
        // selection scene, gets just a camera and canvas before activation.
        switch (name)
        {
            case "StartingScreen": StartingScreenScene.BuildStartingScreen(); break;
            case "SettingsScreen": BuildSettingsScreen(); break;
            case "CreditsScreen": BuildCreditsScreen(); break;
            default: StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); break;
        }
    }

    static GameObject Child(GameObject parent, string name, params Type[] types) => StartingScreenScene.Child(parent, name, types);

    /// <summary>
    /// Adds a child with a TextMeshProUGUI and returns that text component.
    /// </summary>
    static TextMeshProUGUI Text(GameObject parent, string name) => Child(parent, name, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    /// <summary>
    /// Every localized string here points into the "Menus" table, keyed by the given entry name.
    /// </summary>
    static LocalizedString Loc(string entry) => new LocalizedString("Menus", entry);

    /// <summary>A list entry of a menu (UIOption), clicking onClick.</summary>
    static UIOption Option(GameObject parent, string label, MenuUIOptionManager manager, int index, UnityAction onClick)
    {
        // The label is both the object's name and its displayed text. The LocalizeStringEvent
        // component is attached but left unconfigured.
        GameObject go = Child(parent, label, typeof(TextMeshProUGUI), typeof(LocalizeStringEvent));
        go.GetComponent<TextMeshProUGUI>().text = label;
        UIOption option = go.AddComponent<UIOption>();
        option.optionText = go.GetComponent<TextMeshProUGUI>();
        option.menuManager = manager;
        // The caller supplies the index; the callers pass the list's current count or a fixed
        // position, so the index matches the option's place in its list.
        option.optionIndex = index;
        option.normalColor = Normal;
        option.selectedColor = Selected;
        // Passing null leaves the option with no listener. Category entries, paged slots and the
        // confirmation options are built this way.
        if (onClick != null) option.onMyOwnEvent.AddListener(onClick);
        return option;
    }

    /// <summary>One choice of a settings row (SettingsUIOption or RebindSettingUIOption), clicking onClick.</summary>
    static T Choice<T>(SettingsMenuUIOptionManager row, string label, UnityAction onClick) where T : SettingsUIOption
    {
        GameObject go = Child(row.gameObject, label, typeof(TextMeshProUGUI));
        go.GetComponent<TextMeshProUGUI>().text = label;
        T choice = go.AddComponent<T>();
        choice.menuManager = row;
        // The index is read before the add, so choices are numbered 0, 1, 2 in creation order. For
        // example, the FPSLock row's four choices get indices 0 to 3.
        choice.optionIndex = row.options.Count;
        choice.normalColor = Normal;
        choice.selectedColor = Selected;
        if (onClick != null) choice.onMyOwnEvent.AddListener(onClick);
        row.options.Add(choice);
        return choice;
    }

    /// <summary>A category row: its label in the category's list and its row of choices.</summary>
    static T Row<T>(SettingsCategoryManager category, string name, UnityAction onLabel, params UnityAction[] choices)
        where T : SettingsMenuUIOptionManager
    {
        UIOption label = Option(category.gameObject, name, category, category.options.Count, onLabel);
        SettingsOptionInfo info = label.gameObject.AddComponent<SettingsOptionInfo>();
        info.optionName = name;
        // The description key is always the row name plus "Description", for example
        // "VSyncDescription".
        info.optionDescription = name + "Description";
        info.localizedName = Loc(name);
        info.localizedDescription = Loc(name + "Description");
        category.options.Add(label);

        // The row object is named after the row with "Choices" appended, and each plain choice
        // after the row name plus its index, for example "CameraShake0".
        T row = Child(category.gameObject, name + "Choices", typeof(T)).GetComponent<T>();
        row.selector = Child(row.gameObject, "Selector");
        row.soundEffectsManager = category.soundEffectsManager;
        // Plain choices are always SettingsUIOption. Rebind buttons and restore-default choices
        // are appended after the row is returned, so they follow any plain choices in index order.
        for (int i = 0; i < choices.Length; i++) Choice<SettingsUIOption>(row, name + i, choices[i]);
        category.innerOptions.Add(row);
        return row;
    }

    /// <summary>
    /// Shorthand for a row whose label carries no click action.
    /// </summary>
    static SettingsMenuUIOptionManager Row(SettingsCategoryManager category, string name, params UnityAction[] choices)
        => Row<SettingsMenuUIOptionManager>(category, name, null, choices);

    /// <summary>A category panel beside the settings list, with its entry in that list; inactive until selected.</summary>
    static T Category<T>(SettingsScreenManager screen, GameObject canvas, string name) where T : SettingsCategoryManager
    {
        T category = Child(canvas, name + "Category", typeof(T)).GetComponent<T>();
        category.soundEffectsManager = screen.soundEffectsManager;
        category.selector = Child(category.gameObject, "Selector");
        category.optionNameText = Text(category.gameObject, "OptionName");
        category.optionDescriptionText = Text(category.gameObject, "OptionDescription");
        category.localizedName = Loc(name);
        category.localizedDescription = Loc(name + "Description");
        category.gameObject.SetActive(false);
        // The entry and the panel are added to their two lists together, so screen.options[i]
        // always selects categoryManagers[i].
        screen.options.Add(Option(canvas, name, screen, screen.options.Count, null));
        screen.categoryManagers.Add(category);
        return category;
    }

    /// <summary>Builds SettingsScreen: the category list (Game, Graphics, Sound, Controls, Accessibility, System).</summary>
    public static SettingsScreen BuildSettingsScreen()
    {
        // The scene name is set first, before any object of this screen is made.
        SceneManager.SetActiveSceneName("SettingsScreen");
        GameObject canvas = StartingScreenScene.BuildCameraAndCanvas();
        GameObject go = StartingScreenScene.Make("SettingsScreenManager", typeof(SoundEffectsManager), typeof(Animator));
        var s = new SettingsScreen();
        SettingsScreenManager m = s.manager = go.AddComponent<SettingsScreenManager>();
        m.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        m.animator = go.GetComponent<Animator>();
        m.sceneTransitionManager = StartingScreenScene.BuildTransition(canvas);
        m.selector = Child(canvas, "Selector");
        m.optionNameText = Text(canvas, "CategoryName");
        m.optionDescriptionText = Text(canvas, "CategoryDescription");

        GameSettingsCategoryManager game = s.game = Category<GameSettingsCategoryManager>(m, canvas, "Game");
        // The order of true and false differs between rows: CameraShake has true at index 0, while
        // HitEffect has false at index 0. So choice 0 does not always mean "on".
        Row(game, "CameraShake", () => game.SetCameraShakeSetting(true), () => game.SetCameraShakeSetting(false));
        Row(game, "DamageNumbers", () => game.SetDamageNumbersSetting(true), () => game.SetDamageNumbersSetting(false));
        Row(game, "HitEffect", () => game.SetHitEffectSetting(false), () => game.SetHitEffectSetting(true));
        Row(game, "SkillAutoBetweenRuns", () => game.SetSkillAutoBetweenRunsSetting(true), () => game.SetSkillAutoBetweenRunsSetting(false));
        Row(game, "DodgeDirection", () => game.SetDodgeDirectionSetting(true), () => game.SetDodgeDirectionSetting(false));
        Row(game, "LeftStickDeadzone", () => game.SetLeftStickDeadzoneSetting(false), () => game.SetLeftStickDeadzoneSetting(true));
        Row(game, "MinAimDeadzone", () => game.SetMinAimDeadzoneSetting(false), () => game.SetMinAimDeadzoneSetting(true));
        Row(game, "Language", () => game.SetLanguageSetting(false), () => game.SetLanguageSetting(true));
        // The value texts are made after the rows, so they sit after all the row objects under the
        // category.
        game.leftStickDeadzoneText = Text(game.gameObject, "LeftStickDeadzoneValue");
        game.rightStickDeadzoneText = Text(game.gameObject, "MinAimDeadzoneValue");
        game.languageText = Text(game.gameObject, "LanguageValue");
        // Filled from the same Languages list that Boot turns into locales, so both follow one
        // order.
        foreach (var language in StartingScreenScene.Languages) game.languageOptions.Add(language.name);
        game.inputActions = Actions;

        GraphicsSettingsCategoryManager graphics = s.graphics = Category<GraphicsSettingsCategoryManager>(m, canvas, "Graphics");
        graphics.settingsScreenManager = m;
        Row(graphics, "DisplayMode", () => graphics.SetDisplayModeSetting(true), () => graphics.SetDisplayModeSetting(false));
        Row(graphics, "VSync", () => graphics.SetVSyncModeSetting(true), () => graphics.SetVSyncModeSetting(false));
        Row(graphics, "PixelPerfect", () => graphics.SetPixelPerfectSetting(false), () => graphics.SetPixelPerfectSetting(true));
        // Four choices: index 0 is 30, 1 is 45, 2 is 60 and 3 is 0. Choice i therefore maps to the
        // i-th value in this call.
        Row(graphics, "FPSLock", () => graphics.SetFPSLockSetting(30), () => graphics.SetFPSLockSetting(45),
            () => graphics.SetFPSLockSetting(60), () => graphics.SetFPSLockSetting(0));
        // The two method groups become choices 0 and 1, so choice 0 moves the resolution left and
        // choice 1 moves it right.
        Row(graphics, "Resolution", graphics.MoveResolutionOptionLeft, graphics.MoveResolutionOptionRight);
        graphics.resolutionText = Text(graphics.gameObject, "ResolutionValue");

        SoundSettingsCategoryManager sound = s.sound = Category<SoundSettingsCategoryManager>(m, canvas, "Sound");
        Row(sound, "Music", () => sound.SetMusicVolumeSetting(false), () => sound.SetMusicVolumeSetting(true));
        Row(sound, "SFX", () => sound.SetSFXVolumeSetting(false), () => sound.SetSFXVolumeSetting(true));
        Row(sound, "UI", () => sound.SetUIVolumeSetting(false), () => sound.SetUIVolumeSetting(true));
        sound.musicVolumeText = Text(sound.gameObject, "MusicValue");
        sound.sfxVolumeText = Text(sound.gameObject, "SFXValue");
        sound.uiVolumeText = Text(sound.gameObject, "UIValue");

        ControlsSettingsCategoryManager controls = s.controls = Category<ControlsSettingsCategoryManager>(m, canvas, "Controls");
        controls.inputActions = Actions;
        controls.noMenuSelectedPanel = Child(controls.gameObject, "NoMenuSelected");
        // The row is built with no plain choices, so its Dash button is choice 0 and
        // RestoreDefault is choice 1. The gamepad row below is built the same way.
        var keyboard = Row<RebindMenuUIOptionManager>(controls, "Keyboard", controls.SelectKeyboardMenu);
        // Binding index 0 is the keyboard binding because Boot added it first.
        s.keyboardDash = RebindChoice(controls, keyboard, "Dash", 0);
        Choice<SettingsUIOption>(keyboard, "RestoreDefault", controls.RestoreKeyboardDefault);
        var gamepad = Row<RebindMenuUIOptionManager>(controls, "Gamepad", controls.SelectGamepadMenu);
        // Binding index 1 is the gamepad binding, the second one Boot added.
        RebindChoice(controls, gamepad, "Dash", 1);
        Choice<SettingsUIOption>(gamepad, "RestoreDefault", controls.RestoreGamepadDefault);
        // Each rebind row holds exactly two choices, Dash and RestoreDefault.
        keyboard.amountOfOptionsPerCollumn = gamepad.amountOfOptionsPerCollumn = 2;
        // These fields point at the same row objects that were registered as the category's inner
        // options.
        controls.keyboardRebindMenu = keyboard.gameObject;
        controls.gamepadRebindMenu = gamepad.gameObject;

        AcessibilitySettingsCategoryManager accessibility = s.accessibility = Category<AcessibilitySettingsCategoryManager>(m, canvas, "Accessibility");
        accessibility.settingsScreenManager = m;
        Row(accessibility, "CharacterOutline", () => accessibility.SetAcessibilityCharacterOutlineSetting(true), () => accessibility.SetAcessibilityCharacterOutlineSetting(false));
        Row(accessibility, "DodgeIndicator", () => accessibility.SetAcessibilityDodgeIndicatorSetting(true), () => accessibility.SetAcessibilityDodgeIndicatorSetting(false));
        Row(accessibility, "Opacity", () => accessibility.SetOpacityModifierSetting(false), () => accessibility.SetOpacityModifierSetting(true));
        Row(accessibility, "PlayerObjectOpacity", () => accessibility.SetPlayerObjectOpacityModifierSetting(false), () => accessibility.SetPlayerObjectOpacityModifierSetting(true));
        Row(accessibility, "ParticlesOpacity", () => accessibility.SetParticlesOpacityModifierSetting(false), () => accessibility.SetParticlesOpacityModifierSetting(true));
        accessibility.opacityModifierText = Text(accessibility.gameObject, "OpacityValue");
        accessibility.playerObjectOpacityModifierText = Text(accessibility.gameObject, "PlayerObjectOpacityValue");
        accessibility.particlesOpacityModifierText = Text(accessibility.gameObject, "ParticlesOpacityValue");

        SystemCategoryManager system = s.system = Category<SystemCategoryManager>(m, canvas, "System");
        system.noMenuSelectedPanel = Child(system.gameObject, "NoMenuSelected");
        // The EraseData label opens the erase menu. Its only choice, index 0, erases the save
        // file.
        system.eraseDataMenu = Row<SettingsMenuUIOptionManager>(system, "EraseData", system.SelectEraseDataMenu, system.EraseSaveFile).gameObject;

        StartingScreenScene.Activate();
        return s;
    }

    /// <summary>A rebind button: its choice starts the rebind, and the rebind's stop event ends it in the menu.</summary>
    static RebindButtonAction RebindChoice(ControlsSettingsCategoryManager controls, SettingsMenuUIOptionManager row, string name, int bindingIndex)
    {
        RebindSettingUIOption choice = Choice<RebindSettingUIOption>(row, name, controls.InitiateBinding);
        choice.selector = Child(choice.gameObject, "Selector");
        RebindButtonAction rebind = choice.rebindAction = choice.gameObject.AddComponent<RebindButtonAction>();
        // Each button gets its own reference to the one Dash action, so the keyboard and gamepad
        // buttons differ only in bindingIndex.
        rebind.actionReference = InputActionReference.Create(Dash);
        rebind.bindingIndex = bindingIndex;
        rebind.bindingText = Text(choice.gameObject, "Binding");
        // Finishing a rebind hands control back to the controls panel through its FinishRebind.
        rebind.stopRebindEvent.AddListener(controls.FinishRebind);
        choice.onMyOwnEvent.AddListener(choice.InitiateRebind);
        return rebind;
    }

    /// <summary>Builds CreditsScreen.</summary>
    public static CreditsScreenManager BuildCreditsScreen()
    {
        SceneManager.SetActiveSceneName("CreditsScreen");
        GameObject canvas = StartingScreenScene.BuildCameraAndCanvas();
        GameObject go = StartingScreenScene.Make("CreditsScreenManager", typeof(PlayerInput), typeof(SoundEffectsManager), typeof(UIButtonManager));
        CreditsScreenManager m = go.AddComponent<CreditsScreenManager>();
        m.playerInput = go.GetComponent<PlayerInput>();
        // The credits input uses the asset from Boot, so that asset must already exist.
        m.playerInput.actions = Actions;
        m.playerInput.SwitchCurrentControlScheme("Keyboard&Mouse");
        m.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        m.buttonManager = go.GetComponent<UIButtonManager>();
        // Starts with an empty button list, since the credits screen built here has no buttons.
        m.buttonManager.buttons = new List<UIButton>();
        m.sceneTransitionManager = StartingScreenScene.BuildTransition(canvas);
        // The crosshair object carries a cursorVisual child that the CrosshairUI can move.
        GameObject cursor = Child(canvas, "Crosshair", typeof(CrosshairUI));
        m.crosshairCursor = cursor.GetComponent<CrosshairUI>();
        m.crosshairCursor.cursorVisual = Child(cursor, "CursorVisual", typeof(Image)).transform;
        StartingScreenScene.Activate();
        return m;
    }

    /// <summary>The list with page turns that the tutorial browser and the restore-save screen share: 11 slots a page.</summary>
    static void PagedList(MenuUIOptionManager menu, GameObject panel)
    {
        // The panel passed in must already carry a SoundEffectsManager; both callers add one when
        // they create it.
        menu.soundEffectsManager = panel.GetComponent<SoundEffectsManager>();
        menu.selector = Child(panel, "Selector");
        // There are always 11 slots, indexed 0 to 10, whatever the number of entries behind them.
        // The manager's page turns decide what each slot shows.
        for (int i = 0; i < 11; i++) menu.options.Add(Option(panel, "Slot" + i, menu, i, null));
    }

    /// <summary>The tutorial browser as CharacterSelection and the stages carry it: one entry per tutorial type, each with pages.</summary>
    public static TutorialMenuManager BuildTutorialMenu(GameObject canvas, int pagesPerTutorial)
    {
        GameObject panel = Child(canvas, "TutorialMenu", typeof(SoundEffectsManager), typeof(Animator));
        // The panel is made inactive before its manager is added, so the menu stays hidden until
        // something opens it.
        panel.SetActive(false);
        TutorialMenuManager menu = panel.AddComponent<TutorialMenuManager>();
        menu.animator = panel.GetComponent<Animator>();
        PagedList(menu, panel);
        menu.pageNumberText = Text(panel, "PageNumber");
        menu.turnPageLeftButton = Child(panel, "TurnPageLeft");
        menu.turnPageRightButton = Child(panel, "TurnPageRight");
        // One panel per TutorialTypes value, in the enum's declared order. Each is named after its
        // value and has pagesPerTutorial pages.
        foreach (TutorialTypes type in Enum.GetValues(typeof(TutorialTypes)))
            menu.categoryManagers.Add(TutorialPanel(panel, type.ToString(), type, pagesPerTutorial));
        // A fallback panel with a single page. It is kept in tutorialNotFound and not added to
        // categoryManagers. Its FirstAuto type is only a filled-in value.
        menu.tutorialNotFound = TutorialPanel(panel, "TutorialNotFound", TutorialTypes.FirstAuto, 1);
        return menu;
    }

    static TutorialCategoryManager TutorialPanel(GameObject parent, string name, TutorialTypes type, int pages)
    {
        TutorialCategoryManager tutorial = Child(parent, name, typeof(TutorialCategoryManager)).GetComponent<TutorialCategoryManager>();
        tutorial.tutorialType = type;
        tutorial.tutorialName = name;
        tutorial.localizedTutorialName = Loc(name);
        tutorial.pageNumberText = Text(tutorial.gameObject, "PageNumber");
        for (int i = 0; i < pages; i++)
        {
            GameObject page = Child(tutorial.gameObject, "Page" + i);
            page.SetActive(false);
            tutorial.pages.Add(page);
        }
        tutorial.gameObject.SetActive(false);
        return tutorial;
    }

    /// <summary>The restore-save (tester) screen: a checkpoint per entry, a confirmation panel and a notice.</summary>
    public static RestoreSaveScreenManager BuildRestoreSaveScreen(params ProgressType[] checkpoints)
    {
        SceneManager.SetActiveSceneName("RestoreSaveScreen");
        GameObject canvas = StartingScreenScene.BuildCameraAndCanvas();
        GameObject panel = Child(canvas, "RestoreSaveMenu", typeof(SoundEffectsManager), typeof(Animator));
        // Hidden like the tutorial menu: inactive before its manager is attached.
        panel.SetActive(false);
        RestoreSaveScreenManager menu = panel.AddComponent<RestoreSaveScreenManager>();
        menu.animator = panel.GetComponent<Animator>();
        PagedList(menu, panel);
        menu.pageNumberText = Text(panel, "PageNumber");
        menu.turnPageLeftButton = Child(panel, "TurnPageLeft");
        menu.turnPageRightButton = Child(panel, "TurnPageRight");
        // One details panel per checkpoint, in argument order; a repeated checkpoint gets its own
        // second panel. With no arguments, categoryManagers stays empty.
        foreach (ProgressType type in checkpoints)
        {
            GameObject details = Child(panel, type + "Details", typeof(RestoreSaveCategoryManager));
            details.SetActive(false);
            RestoreSaveCategoryManager checkpoint = details.GetComponent<RestoreSaveCategoryManager>();
            checkpoint.progressType = type;
            checkpoint.saveThresholdName = type.ToString();
            menu.categoryManagers.Add(checkpoint);
        }
        menu.confirmationPanel = Child(canvas, "ConfirmationPanel");
        menu.confirmationPanel.SetActive(false);
        menu.confirmationSelector = Child(menu.confirmationPanel, "Selector");
        // Confirm is index 0 and Back is index 1. Both use the list menu as their manager, and
        // neither has a click listener.
        menu.confirmationOptions.Add(Option(menu.confirmationPanel, "Confirm", menu, 0, null));
        menu.confirmationOptions.Add(Option(menu.confirmationPanel, "Back", menu, 1, null));
        // Moves Back one unit below Confirm, so the two options don't sit at the same point.
        menu.confirmationOptions[1].transform.position = new Vector3(0f, -1f, 0f);
        // The notice is a sibling of the menu panel on the canvas, so it stays active while the
        // menu panel is hidden.
        GameObject notice = Child(canvas, "NotificationPanel", typeof(Animator), typeof(SoundEffectsManager), typeof(NotificationPanel));
        menu.notificationPanel = notice.GetComponent<NotificationPanel>();
        menu.notificationPanel.animator = notice.GetComponent<Animator>();
        menu.notificationPanel.soundEffectsManager = notice.GetComponent<SoundEffectsManager>();
        menu.notificationPanel.notificationText = Text(notice, "Text");
        StartingScreenScene.Activate();
        return menu;
    }

    /// <summary>The index of the row's choice shown as selected (-1 if none).</summary>
    public static int SelectedChoice(SettingsMenuUIOptionManager row)
    {
        // Returns the first choice whose text color exactly equals Selected. An empty row, or one
        // where no choice has that color, gives -1.
        for (int i = 0; i < row.options.Count; i++)
            if (row.options[i].GetComponent<TextMeshProUGUI>().color.Equals(Selected)) return i;
        return -1;
    }
}
