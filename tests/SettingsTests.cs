/*
 * Drives the Settings screen through the manager's cursor, submit and cancel calls and checks the
 * values applied to Unity, FMOD, PlayerPrefs and the settings and save managers. Restart resets
 * the engine and opens the screen again on the same data folder, so an assertion made after it
 * shows that a value was saved and then read back at launch. Dispose puts the screen mode, vsync
 * and frame rate back, because several tests change these engine-wide values.
 */
using System.IO;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The Settings screen, driven as the player would: categories, rows and choices.</summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// A Performed context with no value, which is what every submit and cancel call here passes.
    /// </summary>
    static InputAction.CallbackContext Performed() => new InputAction.CallbackContext(InputActionPhase.Performed, null);

    /// <summary>
    /// Each category's index equals the number of MoveCursorDown calls from the top of the list,
    /// which is how Enter reaches it.
    /// </summary>
    const int Game = 0, Graphics = 1, Sound = 2, Controls = 3, Accessibility = 4, System = 5;

    static SettingsScreen Open()
    {
        MenuScenes.Boot();
        SettingsScreen s = MenuScenes.BuildSettingsScreen();
        // Two frames let the screen's startup run before the test drives it.
        Frames(2);
        return s;
    }

    /// <summary>Quits (the managers' OnDisable run) and launches again on the same data folder.</summary>
    static SettingsScreen Restart()
    {
        EngineLoop.Reset();
        return Open();
    }

    /// <summary>Moves down the category list to the category and enters it.</summary>
    static void Enter(SettingsScreen s, int category)
    {
        // One frame after each move and after the submit, matching how Enter is used before the
        // tests assert on the opened category.
        for (int i = 0; i < category; i++) { s.manager.MoveCursorDown(); Frames(1); }
        s.manager.OnSubmit(Performed());
        Frames(1);
    }

    static void Down(SettingsScreen s, int rows)
    {
        // Unlike Enter, row moves step no frames in between.
        for (int i = 0; i < rows; i++) s.manager.MoveCursorDown();
    }

    /// <summary>Moves right along the current row, then submits the hovered choice the given number of times.</summary>
    static void Click(SettingsScreen s, int right, int times = 1)
    {
        // With right = 0 this submits the row's first choice; times repeats the submit on the same
        // choice, which is how the +/− steppers are pressed.
        for (int i = 0; i < right; i++) s.manager.MoveCursorRight();
        for (int i = 0; i < times; i++) s.manager.OnSubmit(Performed());
    }

    public override void Dispose()
    {
        // Restores 1920x1080 full-screen window, vsync on and a target frame rate of -1, which in
        // Unity means the platform default, so the next test starts from these values.
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = -1;
        base.Dispose();
    }

    [Fact]
    public void CategoriesOpenAndCloseAndCancelGoesBackToTheStartingScreen()
    {
        SettingsScreen s = Open();
        Assert.True(s.game.gameObject.activeSelf);

        s.manager.MoveCursorDown();
        s.manager.MoveCursorDown();
        // Moving over a category already switches its panel in and the previous one out, before
        // anything is submitted.
        Assert.Equal("Sound", s.manager.optionNameText.text);
        Assert.True(s.sound.gameObject.activeSelf);
        Assert.False(s.game.gameObject.activeSelf);
        Frames(1);

        // Inside a category, down moves through its rows.
        s.manager.OnSubmit(Performed());
        s.manager.MoveCursorDown();
        Assert.Equal("SFX", s.sound.optionNameText.text);
        // Inside a category the category's own text names the row, while the manager's text keeps
        // naming the category.
        Assert.Equal("Sound", s.manager.optionNameText.text);

        // Cancel leaves the category; down moves between categories again.
        s.manager.OnCancel(Performed());
        s.manager.MoveCursorDown();
        Assert.Equal("Controls", s.manager.optionNameText.text);

        // Cancel on the list fades out and goes back to the start screen.
        SceneManager.BuildScene = MenuScenes.BuildOnLoad;
        s.manager.OnCancel(Performed());
        Frames(2);
        // Two frames after cancel the scene has not changed yet; the load waits until
        // FinishedTransition reports the end of the fade.
        Assert.Equal("SettingsScreen", SceneManager.GetActiveScene().name);
        s.manager.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal("StartingScreen", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<StartingScreenManager>());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void GameSettingsAreSavedClampedAndShownAfterARestart()
    {
        SettingsScreen s = Open();
        Enter(s, Game);
        Click(s, 1);                // camera shake: Off
        Down(s, 5);                 // left stick deadzone
        Click(s, 1, times: 8);      // + eight times from 0.2 stops at 0.9
        Assert.Equal("0.9", s.game.leftStickDeadzoneText.text);
        Down(s, 1);                 // minimum aim deadzone
        Click(s, 1);
        // The minimum aim deadzone is read as shown after one step, not hard-coded, and then
        // compared with what appears after the restart.
        string minAim = s.game.rightStickDeadzoneText.text;

        s = Restart();
        Assert.False(SettingsManager.instance.LoadScreenShakeSetting());
        Assert.Equal(0.9f, SettingsManager.instance.LoadLeftStickDeadzoneSetting(), 3);
        // Choice 1 on the first row is the Off set by the first click.
        Assert.Equal(1, MenuScenes.SelectedChoice(s.game.innerOptions[0]));
        Assert.Equal("0.9", s.game.leftStickDeadzoneText.text);
        Assert.Equal(minAim, s.game.rightStickDeadzoneText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FpsLockIsSavedTurnsVSyncOffAndIsAppliedAtLaunch()
    {
        SettingsScreen s = Open();
        Enter(s, Graphics);
        Down(s, 3);                 // FPS lock: 30
        Click(s, 0);
        Assert.Equal(30, Application.targetFrameRate);
        // Picking an FPS lock of 30 also turns vsync off, and the vsync row shows that as choice
        // 1.
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(1, MenuScenes.SelectedChoice(s.graphics.innerOptions[1]));   // vsync row shows Off

        // The frame rate is cleared before restarting, so seeing 30 again shows that launch
        // reapplies the saved lock.
        Application.targetFrameRate = -1;
        s = Restart();
        Assert.Equal(30, Application.targetFrameRate);
        Enter(s, Graphics);
        Assert.Equal(0, MenuScenes.SelectedChoice(s.graphics.innerOptions[3]));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ResolutionCyclesInFullscreenAndNotWindowed()
    {
        SettingsScreen s = Open();
        Enter(s, Graphics);
        Assert.Equal("1920x1080", s.graphics.resolutionText.text);
        Down(s, 4);                 // resolution: right
        Click(s, 1);
        Assert.Equal(2560, Screen.width);
        Assert.Equal("2560x1440", s.graphics.resolutionText.text);

        // Four moves up go back from the resolution row to the display mode row.
        for (int i = 0; i < 4; i++) s.manager.MoveCursorUp();
        Click(s, 1);                // display mode: Windowed
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        Down(s, 4);
        Click(s, 0);                // resolution right is ignored when windowed
        Assert.Equal(2560, Screen.width);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void MusicVolumeStepsByTenUpToAHundredAndIsSetAgainAtLaunch()
    {
        SettingsScreen s = Open();
        Enter(s, Sound);
        Click(s, 1, times: 4);      // 70 + 4 × 10 stops at 100
        Assert.Equal("100", s.sound.musicVolumeText.text);
        RuntimeManager.GetVCA("vca:/Music").getVolume(out float volume);
        // A VCA volume of 1 is full volume, which the screen shows as "100".
        Assert.Equal(1f, volume);

        // The VCA is set to 0 before restarting, so reading 1 afterwards shows that launch sets it
        // from the saved value.
        RuntimeManager.GetVCA("vca:/Music").setVolume(0f);
        s = Restart();
        RuntimeManager.GetVCA("vca:/Music").getVolume(out volume);
        Assert.Equal(1f, volume);
        Enter(s, Sound);
        Assert.Equal("100", s.sound.musicVolumeText.text);
        AssertNoScriptExceptions();
    }

    /// <summary>Opens Controls → Keyboard and rebinds Dash to the key at path, as the player pressing it.</summary>
    static void RebindKeyboardDash(SettingsScreen s, string path)
    {
        Enter(s, Controls);
        s.manager.OnSubmit(Performed());    // Keyboard
        Frames(1);
        s.manager.OnSubmit(Performed());    // Dash
        // Complete ends the waiting rebind as if the key at path had been pressed.
        s.keyboardDash.ongoingRebind.Complete(path);
    }

    [Fact]
    public void RebindingBlocksTheMenuUntilDoneAndPersistsAcrossLaunches()
    {
        SettingsScreen s = Open();
        Enter(s, Controls);
        s.manager.OnSubmit(Performed());    // Keyboard
        Frames(1);
        Assert.True(s.controls.keyboardRebindMenu.activeSelf);
        Assert.Equal("Space", s.keyboardDash.bindingText.text);

        s.manager.OnSubmit(Performed());    // Dash: waits for a key
        Assert.NotNull(s.keyboardDash.ongoingRebind);
        // A cancel while a key is awaited is ignored, so the keyboard menu stays open.
        s.manager.OnCancel(Performed());    // ignored while rebinding
        Assert.True(s.controls.keyboardRebindMenu.activeSelf);

        s.keyboardDash.ongoingRebind.Complete("<Keyboard>/k");
        Assert.Equal("K", s.keyboardDash.bindingText.text);
        Assert.Equal("<Keyboard>/k", MenuScenes.Dash.bindings[0].effectivePath);
        // After a rebind, the first cancel is swallowed and only the second one closes the
        // keyboard menu.
        s.manager.OnCancel(Performed());    // the cancel left from the rebind start is swallowed
        s.manager.OnCancel(Performed());
        Assert.False(s.controls.keyboardRebindMenu.activeSelf);

        s = Restart();
        Assert.Equal("<Keyboard>/k", MenuScenes.Dash.bindings[0].effectivePath);
        // Only the keyboard binding changed; the gamepad binding at index 1 keeps its default.
        Assert.Equal("<Gamepad>/buttonSouth", MenuScenes.Dash.bindings[1].effectivePath);
        Enter(s, Controls);
        s.manager.OnSubmit(Performed());
        Frames(1);
        Assert.Equal("K", s.keyboardDash.bindingText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void RestoringDefaultsDropsTheSavedRebinds()
    {
        RebindKeyboardDash(Open(), "<Keyboard>/k");
        SettingsScreen s = Restart();
        // The rebinds saved by the earlier launch are stored in PlayerPrefs under "rebinds".
        Assert.True(PlayerPrefs.HasKey("rebinds"));

        Enter(s, Controls);
        s.manager.OnSubmit(Performed());    // Keyboard
        Frames(1);
        s.manager.MoveCursorDown();         // Restore default
        s.manager.OnSubmit(Performed());
        Assert.Equal("<Keyboard>/space", MenuScenes.Dash.bindings[0].effectivePath);
        // Restoring defaults both resets the binding and deletes the saved key, so the next launch
        // also starts with Space.
        Assert.False(PlayerPrefs.HasKey("rebinds"));

        Restart();
        Assert.Equal("<Keyboard>/space", MenuScenes.Dash.bindings[0].effectivePath);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AccessibilitySettingsAreSavedWithOpacityKeptAtTenPercentOrMore()
    {
        SettingsScreen s = Open();
        Enter(s, Accessibility);
        Click(s, 0);                // character outline: On
        Down(s, 2);                 // opacity
        Click(s, 0, times: 12);     // − twelve times from 100 % stops at 10 %
        Assert.Equal("10%", s.accessibility.opacityModifierText.text);

        s = Restart();
        Assert.True(SettingsManager.instance.LoadAccessibilityCharacterOutlineSetting());
        Enter(s, Accessibility);
        Assert.Equal(0, MenuScenes.SelectedChoice(s.accessibility.innerOptions[0]));
        Assert.Equal("10%", s.accessibility.opacityModifierText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void EraseSaveDataClearsProgressAndGoldButKeepsSettings()
    {
        SettingsScreen s = Open();
        // The language choice is saved first so that the test can show it survives the erase.
        SettingsManager.instance.SaveLanguage();
        SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
        GameplayManager.instance.IncreaseGoldAmount(500);
        SaveStateManager.instance.SaveGold();

        // Exactly one saveState.dat exists anywhere under the data folder before the erase, and
        // none remains after it.
        Assert.Single(Directory.GetFiles(dataPath, "saveState.dat", SearchOption.AllDirectories));

        Enter(s, System);
        s.manager.OnSubmit(Performed());    // Erase save data
        Assert.True(s.system.eraseDataMenu.activeSelf);
        s.manager.OnSubmit(Performed());    // confirm
        Assert.False(s.system.eraseDataMenu.activeSelf);
        Assert.False(SaveStateManager.instance.IsCharacterUnlocked(CharacterClass.Sculptor));
        Assert.Equal(0, GameplayManager.instance.GetGoldAmount());
        Assert.Empty(Directory.GetFiles(dataPath, "saveState.dat", SearchOption.AllDirectories));

        Restart();
        Assert.False(SaveStateManager.instance.IsCharacterUnlocked(CharacterClass.Sculptor));
        Assert.Equal(0, GameplayManager.instance.GetGoldAmount());
        // The language choice is a setting, not progress, so it is still there after the erase and
        // a restart.
        Assert.True(SettingsManager.instance.IsLanguageAlreadySelected());
        AssertNoScriptExceptions();
    }
}
