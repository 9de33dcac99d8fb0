/*
 * Tests the localization QA start screen built by BuildLocalizationQA: a language picker shows
 * first, a submit confirms the language and opens the start menu, and a second submit starts a
 * scene transition into the localization area selection. OnSubmit is called directly with
 * hand-made input contexts, and every test ends by checking that no script threw.
 */
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static CrossCuttingScene;

public class LocalizationQATests : GameTest
{
    /// <summary>
    /// A performed-phase context with no value, the phase in which a submit acts.
    /// </summary>
    static InputAction.CallbackContext Performed() => new InputAction.CallbackContext(InputActionPhase.Performed, null);

    [Fact]
    public void QAMenuPicksALanguageThenStartsTheLocalizationAreaSelection()
    {
        LocalizationQAManager qa = BuildLocalizationQA();
        Frames(2);
        Assert.True(qa.languageMenu.activeSelf);
        qa.MoveCursorLeft();
        Assert.Equal("Deutsch", qa.languageOptionText.text);
        qa.OnSubmit(Performed());
        Assert.True(qa.startMenu.activeSelf);
        Assert.True(SettingsManager.instance.IsLanguageAlreadySelected());

        // Only this second submit leaves the scene, once the start menu is open.
        qa.OnSubmit(Performed()); // first option: start
        Frames(2);
        // The active scene is checked only after the transition is marked finished.
        qa.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal("AreaSelectionLocalization", SceneManager.GetActiveScene().name);

        // The QA start shows the picker every time, even with a language saved.
        EngineLoop.Reset();
        qa = BuildLocalizationQA();
        Frames(2);
        Assert.True(qa.languageMenu.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void OnePressOnTheQALanguagePickerOnlyConfirmsTheLanguage()
    {
        LocalizationQAManager qa = BuildLocalizationQA();
        Frames(2);
        Assert.True(qa.languageMenu.activeSelf);

        // One press as the input system sends it: started, performed, then canceled on release.
        qa.OnSubmit(new InputAction.CallbackContext(InputActionPhase.Started, null));
        qa.OnSubmit(Performed());
        qa.OnSubmit(new InputAction.CallbackContext(InputActionPhase.Canceled, null));
        // Frames pass so a scene change could begin; the scene staying LocalizationQA shows the
        // press only confirmed.
        Frames(3);

        Assert.True(qa.startMenu.activeSelf);
        Assert.False(qa.IsChangingScene());
        Assert.Equal("LocalizationQA", SceneManager.GetActiveScene().name);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void QASaveIsItsOwnFileWithTheLatestUnlocks()
    {
        BuildLocalizationQA();
        Frames(2);
        SaveStateManager save = SaveStateManager.instance;
        // The QA save lives in its own file, and the ordinary save file is never written.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "saveStateLocalization.dat")));
        Assert.False(File.Exists(SaveFile("saveState.dat")));
        Assert.True(save.IsCharacterUnlocked(CharacterClass.Alchemist));
        Assert.Equal((int)StageState.Completed, save.LoadStageState(4, 19));
        Assert.Equal(24, save.LoadBuildingLevel(BuildingNames.Forge));
        AssertNoScriptExceptions();
    }
}
