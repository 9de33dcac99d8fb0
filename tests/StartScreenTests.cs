/*
 * Covers the starting screen: picking a language on the first run, the next start remembering that
 * choice, and Start fading out before it loads area selection. The tests build the persistent
 * managers and the screen, wait two frames for setup, then call cursor and submit handlers
 * directly. EngineLoop.Reset simulates a restart over the same save, and calling
 * FinishedTransition stands in for the fade animation's end event.
 */
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using Xunit;

public class StartScreenTests : GameTest
{
    /// <summary>
    /// Passes a context in the Performed phase, with no action attached, to the screen's handlers.
    /// </summary>
    static InputAction.CallbackContext Performed() => new InputAction.CallbackContext(InputActionPhase.Performed, null);

    [Fact]
    public void FirstRunPicksALanguageThatTheNextStartRemembers()
    {
        StartingScreenScene.BuildPersistentManagers();
        StartingScreenManager screen = StartingScreenScene.BuildStartingScreen();
        // After two frames the screen has chosen its menu from the saved settings.
        Frames(2);
        Assert.True(screen.languageMenu.activeSelf);
        Assert.False(screen.startMenu.activeSelf);

        screen.MoveCursorRight();
        screen.MoveCursorRight();
        // From the first entry, two moves right reach the third, Spanish, at index 2.
        screen.OnSubmit(Performed());

        Assert.Equal("Español", screen.languageOptionText.text);
        Assert.Equal("es", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.True(screen.startMenu.activeSelf);

        // A second start reads the saved choice and goes straight to the start menu.
        EngineLoop.Reset();
        // Only the persistent managers and the screen are rebuilt; the saved language is read
        // back.
        StartingScreenScene.BuildPersistentManagers();
        StartingScreenManager again = StartingScreenScene.BuildStartingScreen();
        Frames(2);
        Assert.False(again.languageMenu.activeSelf);
        Assert.True(again.startMenu.activeSelf);
        Assert.Equal(2, SettingsManager.instance.GetLanguageIndex());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void StartGameFadesThenLoadsAreaSelection()
    {
        StartingScreenScene.BuildPersistentManagers();
        StartingScreenManager screen = StartingScreenScene.BuildStartingScreen();
        Frames(2);
        // Confirms the language, so the next submit starts the game instead of picking a language.
        screen.SelectLanguage();
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };

        screen.OnSubmit(Performed());
        Frames(3);
        // Three frames later the scene has not changed, because loading waits for the fade to end.
        Assert.Equal("StartingScreen", SceneManager.GetActiveScene().name);

        // The fade's animation event ends the transition, as the animator would.
        screen.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal("AreaSelection", SceneManager.GetActiveScene().name);
        // The persistent managers are still there after the scene changes.
        Assert.NotNull(GameplayManager.instance);
        Assert.NotNull(SaveStateManager.instance);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void OnePressOnTheLanguagePickerOnlyConfirmsTheLanguage()
    {
        StartingScreenScene.BuildPersistentManagers();
        StartingScreenManager screen = StartingScreenScene.BuildStartingScreen();
        Frames(2);
        Assert.True(screen.languageMenu.activeSelf);

        // One press as the input system sends it: started, performed, then canceled on release.
        screen.OnSubmit(new InputAction.CallbackContext(InputActionPhase.Started, null));
        screen.OnSubmit(Performed());
        screen.OnSubmit(new InputAction.CallbackContext(InputActionPhase.Canceled, null));
        // Three frames give any scene change a chance to begin.
        Frames(3);

        Assert.True(SettingsManager.instance.IsLanguageAlreadySelected());
        Assert.True(screen.startMenu.activeSelf);
        // Only the Performed phase acted; neither the press nor the release also started the game.
        Assert.False(screen.IsChangingScene());
        Assert.Equal("StartingScreen", SceneManager.GetActiveScene().name);
        AssertNoScriptExceptions();
    }
}
