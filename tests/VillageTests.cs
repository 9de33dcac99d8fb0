using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 48 (enter the village) and 49 (upgrade a building).
public class VillageTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    [Fact]
    public void EnteringReplaysBuildingUnlocksGrantsBreadedTilapiaAndBackGoesToAreaSelection()
    {
        StartingScreenScene.BuildPersistentManagers();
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

        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };
        village.manager.OnGoBack(VillageScene.Performed());
        Frames(2);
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
        village.AddBuilding<VillageBuilding>(BuildingNames.Bank, village.Level(60, (3, 4)), village.Level(60, (3, 4)));
        village.Activate();
        Frames(2);

        village.Upgrade(0);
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
}
