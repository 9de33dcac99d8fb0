/*
 * Tests for the character selection screen that drive its manager's input handlers directly rather
 * than real devices. They check which hero is picked, that locked heroes are skipped, difficulty
 * paging and saving, starting a run, going back, and the village systems overlay. Most tests go
 * through Enter, which prepares the persistent managers and the chosen area and stage before
 * building the screen. A return to the screen is staged by assigning SceneManager.BuildScene and
 * then calling LoadScene, which rebuilds the screen in place. Each test ends with
 * AssertNoScriptExceptions, because the engine only logs exceptions thrown inside messages or
 * coroutines.
 */
using System;
using UnityEngine;
using Xunit;

public class CharacterSelectionTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so each read fetches the current instance; after EngineLoop.Reset and a
    /// rebuild of the persistent managers, this already points at the new manager.
    /// </summary>
    static SaveStateManager Save => SaveStateManager.instance;
    static GameplayManager Gameplay => GameplayManager.instance;

    /// <summary>The persistent managers, the area and stage chosen on the maps, then <paramref name="before"/>, then the screen.</summary>
    static CharacterSelectionScene.Screen Enter(Action before = null, Action<CharacterSelectionScene.Screen> villageSystems = null)
    {
        // The area and stage are set before before runs, so a setup action can still change
        // difficulty or saves; the screen is built last so it reads that state.
        StartingScreenScene.BuildPersistentManagers();
        Gameplay.SetChosenArea(MapScene.AreaName, MapScene.AreaIndex);
        Gameplay.SetChosenStage("Grasslands_1", 0, StageBuff.None);
        before?.Invoke();
        CharacterSelectionScene.Screen screen = CharacterSelectionScene.Build(villageSystems);
        // Two frames let the screen finish starting up before the test sends input.
        Frames(2);
        return screen;
    }

    [Fact]
    public void PickingAHeroSkipsLockedOnesAndIsRememberedOnReturn()
    {
        // Only the Chef and the Seamstress are unlocked here, so the screen opens on the Chef.
        CharacterSelectionScene.Screen screen = Enter(() => Save.SaveUnlockedCharacter(CharacterClass.Seamstress));
        Assert.Equal(CharacterClass.Chef, Gameplay.GetChosenClass());

        // Moving right from the Chef passes the locked button at index 1 and lands on the
        // Seamstress at index 2, whose description becomes the only one shown.
        screen.manager.OnNavigateUI(MapScene.Stick(1, 0));
        Assert.Equal(CharacterClass.Seamstress, Gameplay.GetChosenClass());
        Assert.Equal("Seamstress", screen.parts.nameText.text);
        Assert.True(screen.manager.characterDescriptions[2].activeSelf);
        Assert.False(screen.manager.characterDescriptions[0].activeSelf);

        // A locked hero ignores the pointer.
        screen.buttons[1].OnPointerEnter(null);
        // Neither hovering nor clicking the locked button changes the choice or the shown
        // description.
        screen.buttons[1].OnPointerClick(null);
        Assert.Equal(CharacterClass.Seamstress, Gameplay.GetChosenClass());
        Assert.True(screen.manager.characterDescriptions[2].activeSelf);

        // Coming back to the screen starts on the hero picked last.
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => screen = CharacterSelectionScene.Build();
        UnityEngine.SceneManagement.SceneManager.LoadScene("CharacterSelectionScreen");
        Frames(3);
        Assert.Equal("Seamstress", screen.parts.nameText.text);
        Assert.True(screen.manager.characterDescriptions[2].activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact] // a new game (only the Chef) once Steam's stats have arrived
    public void ANewGameOpensTheScreenAfterSteamStatsArrive()
    {
        // Boots through the full startup path instead of Enter, so the screen opens only after
        // that path has run.
        CrossCuttingScene.Boot();
        Frames(2);
        Gameplay.SetChosenArea(MapScene.AreaName, MapScene.AreaIndex);
        Gameplay.SetChosenStage("Grasslands_1", 0, StageBuff.None);
        CharacterSelectionScene.Screen screen = null;
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => screen = CharacterSelectionScene.Build();
        UnityEngine.SceneManagement.SceneManager.LoadScene("CharacterSelectionScreen");
        Frames(3);
        // With only the Chef unlocked, the Chef is both chosen and named.
        Assert.Equal(CharacterClass.Chef, Gameplay.GetChosenClass());
        Assert.Equal("Chef", screen.parts.nameText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void HeroesUnlockedInTheSaveShowUnlocked()
    {
        // Unlocked in the village in an earlier session.
        CharacterSelectionScene.Screen screen = Enter(() =>
        {
            // The unlock is written to the test's data folder and the engine is wiped, so the
            // screen can only see it by loading the save file again.
            Save.SaveUnlockedCharacter(CharacterClass.Sculptor);
            Save.SaveToFile();
            EngineLoop.Reset();
            StartingScreenScene.BuildPersistentManagers();
        });

        CharacterSelectButton sculptor = screen.buttons[1], seamstress = screen.buttons[2];
        Assert.False(sculptor.isLocked);
        Assert.False(sculptor.lockedSprite.activeSelf);
        // An unlocked hero is drawn at full colour, while a locked one has its red channel at
        // zero, shows the lock sprite and plays the Locked animation.
        Assert.Equal(1f, sculptor.characterSpriteImage.color.r);
        Assert.True(seamstress.isLocked);
        Assert.True(seamstress.lockedSprite.activeSelf);
        Assert.Equal(0f, seamstress.characterSpriteImage.color.r);
        Assert.True(seamstress.animator.GetCurrentAnimatorStateInfo(0).IsName("Locked"));

        sculptor.OnPointerClick(null);
        Assert.Equal(CharacterClass.Sculptor, Gameplay.GetChosenClass());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void PageButtonsChangeAndSaveTheDifficulty()
    {
        CharacterSelectionScene.Screen screen = Enter();
        Assert.Equal("Normal", screen.difficulty.difficultyText.text);

        // Starting from Normal, one page right gives Hard, which is saved at once; two pages left
        // then give Normal and then Easy.
        screen.manager.OnTurnPageRight(MapScene.Performed());
        Assert.Equal("Hard", screen.difficulty.difficultyText.text);
        Assert.Equal(DifficultySetting.Hard, Save.LoadDifficultySetting());

        screen.manager.OnTurnPageLeft(MapScene.Performed());
        screen.manager.OnTurnPageLeft(MapScene.Performed());
        Assert.Equal(DifficultySetting.Easy, Gameplay.GetCurrentDifficultySetting());
        AssertNoScriptExceptions();
    }

    [Fact] // Explorer is offered only on a completed stage
    public void ExplorerIsOfferedOnlyOnACompletedStage()
    {
        // Starts on Easy so that one page left lands on Malignous.
        CharacterSelectionScene.Screen screen = Enter(() => Gameplay.SetDifficultySetting(DifficultySetting.Easy));

        screen.manager.OnTurnPageLeft(MapScene.Performed());
        Assert.Equal(DifficultySetting.Malignous, Gameplay.GetCurrentDifficultySetting());

        // Marking stage 0 of the area as completed makes Explorer the next setting to the right of
        // Malignous.
        Save.SaveStageState(MapScene.AreaIndex, 0, StageState.Completed);
        screen.manager.OnTurnPageRight(MapScene.Performed());
        Assert.Equal(DifficultySetting.Explorer, Save.LoadDifficultySetting());
        Assert.Equal("Explorer", screen.difficulty.difficultyText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SelectStartsTheRunInTheChosenStage()
    {
        CharacterSelectionScene.Screen screen = Enter();
        // Prepares the scenes that the load triggered by select has to build.
        MapScene.BuildLoadedScenesBare();

        screen.manager.OnSelectUI(MapScene.Performed());
        // Ends the fade by hand, since the scene switch waits for the transition to finish.
        MapScene.FinishFade(screen.parts.transition);

        Assert.Equal("Grasslands_1", MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }

    [Fact] // back to the area map
    public void BackReturnsToTheAreaMap()
    {
        CharacterSelectionScene.Screen screen = Enter();
        MapScene.BuildLoadedScenesBare();

        // Going back runs the same fade and lands on the area map chosen in Enter.
        screen.manager.OnGoBack(MapScene.Performed());
        MapScene.FinishFade(screen.parts.transition);

        Assert.Equal(MapScene.AreaName, MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void VillageSystemsOverlayPutsACookedRecipeOnAPlate()
    {
        // Unlocking the food system makes the overlay button visible. Recipe 0 is discovered and
        // unlocked so it can be placed on a plate.
        CharacterSelectionScene.Screen screen = Enter(() =>
        {
            Save.UnlockFoodSystem();
            Save.DiscoverRecipe(0);
            Save.UnlockRecipe(0);
        }, s => CharacterSelectionScene.BuildVillageSystems(s));
        VillageSystemsMenu menu = screen.manager.villageSystemsMenu;
        Assert.True(screen.manager.villageSystemsMenuButton.activeSelf);

        screen.manager.OnOpenVillageSystemsMenu(MapScene.Performed());
        Assert.True(menu.gameObject.activeSelf);
        // Finishes the open transition by hand before any input is sent to the menu.
        menu.TransitionFinished();

        screen.manager.OnSelectUI(MapScene.Performed());   // into the food category
        screen.manager.OnSelectUI(MapScene.Performed());   // the highlighted recipe onto a plate
        // Recipe 0 now sits in the first plate slot of the food submenu.
        Assert.Equal(0, ((FoodSystemMenu)menu.subMenus[0]).plateSlots[0].foodRecipe.foodRecipeID);

        screen.manager.OnGoBack(MapScene.Performed());     // out of the category
        screen.manager.OnGoBack(MapScene.Performed());     // close the overlay
        menu.TransitionFinished();
        Assert.False(menu.gameObject.activeSelf);
        // Closing the overlay leaves recipe 0 saved as the first selected food recipe.
        Assert.Equal(0, Save.LoadSelectedFoodRecipes()[0]);

        // With the overlay closed, select starts the run again.
        MapScene.BuildLoadedScenesBare();
        // Select starts the run again only once the overlay is closed.
        screen.manager.OnSelectUI(MapScene.Performed());
        MapScene.FinishFade(screen.parts.transition);
        Assert.Equal("Grasslands_1", MapScene.ActiveScene);
        AssertNoScriptExceptions();
    }

    [Fact] // hidden until food or blessings are unlocked
    public void VillageSystemsOverlayIsHiddenWhileNoSystemIsUnlocked()
    {
        // With neither food nor blessings unlocked, the button stays hidden and a request to open
        // the overlay is ignored.
        CharacterSelectionScene.Screen screen = Enter(villageSystems: s => CharacterSelectionScene.BuildVillageSystems(s));
        Assert.False(screen.manager.villageSystemsMenuButton.activeSelf);

        screen.manager.OnOpenVillageSystemsMenu(MapScene.Performed());
        Assert.False(screen.manager.villageSystemsMenu.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }
}
