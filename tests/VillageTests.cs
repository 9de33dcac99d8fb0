/*
 * Builds a village scene on top of seeded save state and checks what entering it and upgrading a
 * building do. Each test builds the persistent managers, seeds the save, creates the scene and
 * adds buildings, then activates it and runs two frames before asserting. The results are read
 * through SaveStateManager, GameplayManager and the UI texts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Entering the village and upgrading a building.
public class VillageTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    [Fact]
    public void EnteringReplaysBuildingUnlocksGrantsBreadedTilapiaAndBackGoesToAreaSelection()
    {
        StartingScreenScene.BuildPersistentManagers();
        // The level and the completed stage 3-19 are saved before the scene exists, so entering
        // has to replay their rewards.
        Save.SaveBuildingLevel(BuildingNames.TownHall, 7);
        Save.SaveStageState(3, 19, StageState.Completed);
        Save.SaveMaterialInfo(2, 5);
        VillageScene.GiveGold(300);

        VillageScene village = VillageScene.Create();
        village.AddBuilding<VillageBuilding>(BuildingNames.TownHall);
        village.Activate();
        Frames(2);

        Assert.True(Save.IsRerollSkillsUnlocked());           // TownHall level 7, replayed from the level logic asset
        Assert.Equal(1f, Save.LoadBuffInfo(StatName.RerollCount));
        Assert.True(Save.IsRecipeDiscovered(12));             // stage 3-19 done: breaded tilapia
        Assert.True(Save.IsNewsDiscovered(0));
        Assert.Equal("300", village.ui.goldAmountText.text);
        Assert.Equal("5", village.ui.materialInventory.materialSlots[0].materialAmountText.text);
        Assert.Equal(7, village.manager.buildings[0].currentBuildingLevel);

        // Replaces scene building, so that any loaded scene gets the starting screen's camera and
        // canvas and is activated.
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };
        village.manager.OnGoBack(VillageScene.Performed());
        Frames(2);
        // The transition is finished by hand after two frames, and the active scene is checked
        // only after that.
        village.manager.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal("AreaSelection", SceneManager.GetActiveScene().name);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void UpgradePaysGoldAndMaterialsThenSavesTheNewLevel()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SaveMaterialInfo(3, 7);
        VillageScene.GiveGold(100);
        VillageScene village = VillageScene.Create();
        // Both levels cost 60 gold and 4 of material 3, with 100 gold and 7 of material 3 held.
        village.AddBuilding<VillageBuilding>(BuildingNames.Bank, village.Level(60, (3, 4)), village.Level(60, (3, 4)));
        village.Activate();
        Frames(2);

        village.Upgrade(0);
        // The first upgrade leaves 100 − 60 = 40 gold and 7 − 4 = 3 of material 3.
        Assert.Equal(1, Save.LoadBuildingLevel(BuildingNames.Bank));
        Assert.Equal(40, GameplayManager.instance.GetGoldAmount());
        Assert.Equal(3, Save.LoadMaterialAmount(3));
        Assert.Equal("40", village.ui.goldAmountText.text);

        // Not enough gold for the next level: a notice, nothing paid, the panel stays open.
        village.Upgrade(0);
        Assert.Equal(1, Save.LoadBuildingLevel(BuildingNames.Bank));
        Assert.Equal(40, GameplayManager.instance.GetGoldAmount());
        Assert.Equal("NoGold", village.ui.notificationPanel.notificationText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AMaterialTradedPastAFullInventoryPageShowsOnTheNextPage()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        Save.SaveBuildingLevel(BuildingNames.TownSquare, 2);
        VillageMenus.MerchantVisits(MerchantType.Trader);
        for (int id = 1; id <= 15; id++) Save.SaveMaterialInfo(id, 5); // one full inventory page
        VillageScene village = VillageScene.Create();
        // Material 16 costs 3 of material 2 and falls after the fifteen materials that fill the
        // first page.
        MaterialInfo offer = village.materials.materials[16];
        offer.isTradeable = true;
        offer.materialsNeededForTrade = VillageMenus.Cost(village, 2, 3);
        TownSquare square = VillageBranchScene.AddTownSquare(village);
        ((TraderMenu)square.traderSubMenu).tradingMaterialDatabases.Add(VillageMenus.Database(offer));
        VillageMenus.AddTooltips(village);
        village.Activate();
        Frames(2);

        // Trade 3 of material 2 for 1 of the new material 16.
        VillageMenus.OpenSubMenu(village, 0);
        // Selecting the offer and confirming at quantity 1 spends 3 of the 5 held.
        VillageMenus.Select(village);
        VillageMenus.Select(village);
        Assert.Equal(1, Save.LoadMaterialAmount(16));

        // Scrolling the inventory reaches a second page that holds it.
        village.manager.OnScrollUI(VillageScene.Performed(new Vector2(1f, 0f)));
        VillageMaterialInventory inventory = village.ui.materialInventory;
        Assert.Equal("2/2", inventory.pageNumberText.text);
        Assert.Same(offer, inventory.materialSlots[0].materialInfo);
        AssertNoScriptExceptions();
    }
}
