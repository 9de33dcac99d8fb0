/*
 * These tests drive the start menu, the restore-save screen, the tutorial browser and the credits
 * screen the way player input would. Each handler gets a Performed callback context, and the tests
 * fire transition and animation events by hand, running frames in between. Results are read from
 * the active scene name, UI text, the recorded opened URLs, the quit flag and the save as reloaded
 * after a restart. Scene loads only go through once SceneManager.BuildScene points at
 * MenuScenes.BuildOnLoad and the scene transition manager has reported FinishedTransition.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start menu's other entries and links, the restore-save tool, the tutorial browser and credits.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// The action is null, so handlers see only the phase; Performed is the phase that counts as a
    /// finished press.
    /// </summary>
    static InputAction.CallbackContext Performed() => new InputAction.CallbackContext(InputActionPhase.Performed, null);

    /// <summary>
    /// Boots the menu scenes, builds the starting screen, runs two frames, then selects the
    /// language, so each test starts from a screen ready to be driven.
    /// </summary>
    static StartingScreenManager StartMenu()
    {
        MenuScenes.Boot();
        StartingScreenManager screen = StartingScreenScene.BuildStartingScreen();
        Frames(2);
        screen.SelectLanguage();
        return screen;
    }

    [Theory]
    [InlineData(1, "SettingsScreen")]
    [InlineData(2, "CreditsScreen")]
    public void StartMenuOpensSettingsAndCreditsAfterTheFade(int option, string scene)
    {
        StartingScreenManager screen = StartMenu();
        // Without this hook the scene that the transition loads would not be built, and the
        // active-scene assertions below could not change.
        SceneManager.BuildScene = MenuScenes.BuildOnLoad;
        // Option 1 moves the cursor down once and option 2 moves it down twice, giving the
        // Settings and Credits entries.
        for (int i = 0; i < option; i++) screen.MoveCursorDown();
        screen.OnSubmit(Performed());
        Frames(2);
        // Submitting only starts the fade, so the scene stays the same until FinishedTransition is
        // called.
        Assert.Equal("StartingScreen", SceneManager.GetActiveScene().name);

        screen.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void QuitOptionQuitsTheGame()
    {
        StartingScreenManager screen = StartMenu();
        screen.MoveCursorUp();      // wraps to Quit
        screen.OnSubmit(Performed());
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LinkButtonsOpenPatchNotesDiscordAndStorePageOncePerPress()
    {
        StartingScreenManager screen = StartMenu();
        // A Started-phase press opens nothing, so each Performed press adds exactly one URL, and
        // Assert.Collection checks that order.
        screen.OnGoToPatchNotes(new InputAction.CallbackContext(InputActionPhase.Started, null));
        Assert.Empty(Application.OpenedUrls);

        screen.OnGoToPatchNotes(Performed());
        screen.OnGoToDiscordLink(Performed());
        screen.OnGoToWishlist(Performed());
        Assert.Collection(Application.OpenedUrls,
            url => Assert.Contains("steamcommunity.com/app/2137760/eventcomments", url),
            url => Assert.Contains("discord.com/invite/", url),
            url => Assert.Contains("store.steampowered.com/app/2137760", url));
    }

    [Fact]
    public void RestoreCheckpointRewritesTheSaveAndCancelQuits()
    {
        MenuScenes.Boot();
        // Twelve entries come out as two pages: page 1 holds the first eleven, and page 2 holds
        // only the twelfth, MountainMid, with the slots after it deactivated.
        RestoreSaveScreenManager menu = MenuScenes.BuildRestoreSaveScreen(
            ProgressType.Explanation, ProgressType.Grasslands, ProgressType.MidForest, ProgressType.ForestComplete,
            ProgressType.BeachMidForest, ProgressType.BeachForestComplete, ProgressType.MidBeach, ProgressType.BeachComplete,
            ProgressType.Explanation, ProgressType.Explanation, ProgressType.Explanation, ProgressType.MountainMid);
        menu.ShowMenu();
        Frames(1);
        menu.TransitionFinished();  // the Show animation's event
        Assert.Equal("1/2", menu.pageNumberText.text);

        menu.OnCategoryTurnPageRight();
        Assert.Equal("2/2", menu.pageNumberText.text);
        Assert.Equal("MountainMid", menu.options[0].optionText.text);
        Assert.True(menu.options[1].isDeactivated);
        menu.MoveCursorDown();
        menu.MoveCursorUp();        // back on MountainMid: its details show
        // Detail panels are indexed by entry, so index 11 is MountainMid's.
        Assert.True(menu.categoryManagers[11].gameObject.activeSelf);

        // Swapping menus moves focus to the confirmation panel, where Back closes it with no
        // notification.
        menu.OnSwapMenu(Performed());
        menu.MoveCursorDown();      // onto Back
        menu.OnSubmit(Performed()); // backs out without saving
        Assert.False(menu.confirmationPanel.activeSelf);
        Assert.Equal("", menu.notificationPanel.notificationText.text);

        menu.OnSwapMenu(Performed()); // reopens with the selector on Confirm
        Assert.True(menu.confirmationPanel.activeSelf);
        Assert.Equal(menu.confirmationOptions[0].transform.position, menu.confirmationSelector.transform.position);
        menu.OnSubmit(Performed()); // Confirm
        Assert.False(menu.confirmationPanel.activeSelf);
        Assert.Equal("Saved File Altered", menu.notificationPanel.notificationText.text);
        menu.MoveCursorUp();        // the cursor moves on within the page
        Assert.Equal("MountainMid", menu.options[0].optionText.text);

        menu.OnCancel(Performed());
        Assert.True(Application.isQuitting);
        AssertNoScriptExceptions();

        // Resetting the engine and booting again reloads the save, so the checks below read what
        // Confirm wrote for MountainMid.
        EngineLoop.Reset();
        MenuScenes.Boot();
        SaveStateManager save = SaveStateManager.instance;
        Assert.True(save.IsCharacterUnlocked(CharacterClass.Blacksmith));
        Assert.Equal((int)StageState.Hinted, save.LoadAreaState(5));
        Assert.Equal(5, save.LoadSmithingSystemWeaponLevel(CharacterClass.Farmer));
        Assert.Equal(5, save.LoadWeavingSystemSkillPointAmount(CharacterClass.Sculptor));
        Assert.True(save.IsRecipeUnlocked(22));
    }

    [Fact]
    public void TutorialBrowserShowsOnlySeenTutorialsPageByPage()
    {
        MenuScenes.Boot();
        // Only FoodSystem is marked seen, so it is the only entry whose real name should show.
        SaveStateManager.instance.SetTutorialStatus(TutorialTypes.FoodSystem, true);
        SceneManager.SetActiveSceneName("CharacterSelectionScreen");
        GameObject canvas = StartingScreenScene.BuildCameraAndCanvas();
        // With two pages per tutorial, FoodSystem's own page counter reads 2/2 after one right
        // turn.
        TutorialMenuManager menu = MenuScenes.BuildTutorialMenu(canvas, pagesPerTutorial: 2);
        StartingScreenScene.Activate();
        Frames(1);

        menu.ShowMenu();            // as CharacterSelection's OpenTutorialMenu does
        Frames(1);
        menu.TransitionFinished();
        Assert.Equal("1/2", menu.pageNumberText.text);
        Assert.Equal("FoodSystem", menu.options[3].optionText.text);
        // An unseen tutorial shows a placeholder name in place of its real one.
        Assert.Equal("??????", menu.options[2].optionText.text);

        for (int i = 0; i < 3; i++) menu.MoveCursorDown();
        TutorialCategoryManager food = menu.categoryManagers[3];
        Assert.True(food.gameObject.activeSelf);
        menu.OnTurnPageRight(Performed());
        Assert.True(food.pages[1].activeSelf);
        Assert.Equal("2/2", food.pageNumberText.text);

        menu.MoveCursorUp();        // SecretExits: not seen yet
        Assert.False(food.gameObject.activeSelf);
        Assert.True(menu.tutorialNotFound.gameObject.activeSelf);

        menu.OnCategoryTurnPageRight();
        Assert.Equal("2/2", menu.pageNumberText.text);
        // Subtracting eleven entries per first page from the total gives the count of real entries
        // on page 2; every slot from that index on is expected to be deactivated.
        int onLastPage = menu.categoryManagers.Count - 11;
        Assert.True(menu.options.Skip(onLastPage).All(option => option.isDeactivated));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void CreditsGoBackToTheStartingScreenOnceOpened()
    {
        MenuScenes.Boot();
        CreditsScreenManager credits = MenuScenes.BuildCreditsScreen();
        Frames(2);
        SceneManager.BuildScene = MenuScenes.BuildOnLoad;

        credits.OnGoBack(Performed());  // ignored until the opening transition reports in
        credits.sceneTransitionManager.FinishedTransition();
        Frames(2);
        // The scene transition finishing alone does not send the player back while the opening
        // animation has not reported in.
        Assert.Equal("CreditsScreen", SceneManager.GetActiveScene().name);

        credits.TransitionFinished();   // the opening animation's event
        credits.OnGoBack(Performed());
        Frames(2);
        // The go-back press starts the transition out, and the scene switches only once it
        // finishes.
        credits.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal("StartingScreen", SceneManager.GetActiveScene().name);
        AssertNoScriptExceptions();
    }
}
