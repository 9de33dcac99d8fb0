/*
 * Checks the rewards each village building grants as it levels up, read back from
 * SaveStateManager: unlocked characters, buff values, letters and unlocked systems. Every test
 * calls Enter, which seeds the save and creates the village with one building. The test then wires
 * the sub-menus and tutorial prefabs the upgrade path uses, calls Open, and raises the level with
 * UpgradeTo. For the cabin and the farm, a saved level of -1 makes the building unselectable.
 * EngineLoop.Reset followed by a fresh Enter at level 0 then stands for the next visit.
 */
using UnityEngine;
using Xunit;

// Each building's upgrades grant its rewards (heroes, buffs, and the system its sub-menu runs).
public class VillageBuildingTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    /// <summary>The village with one building of class T (30 free levels) at its saved level, entered.</summary>
    static (VillageScene, T) Enter<T>(BuildingNames type, int savedLevel = 0) where T : VillageBuilding
    {
        StartingScreenScene.BuildPersistentManagers();
        // The level is saved before the village is created, so the building starts from it once
        // activated.
        Save.SaveBuildingLevel(type, savedLevel);
        // Only the upgrade tutorial is marked seen. The system tutorials stay unseen, which is why
        // tests supply their prefabs and can check that one is seen after an unlock.
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        VillageScene village = VillageScene.Create();
        T building = village.AddBuilding<T>(type);
        return (village, building);
    }

    static void Open(VillageScene village)
    {
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void TailorShopUnlocksTheSeamstressThenWeavingAtEleven()
    {
        var (village, tailor) = Enter<TailorShop>(BuildingNames.TailorShop);
        tailor.weavingSystemSubMenu = village.AddSubMenu<WeavingSystemSubMenu>("WeavingMenu");
        tailor.weavingSystemTutorialPrefab = village.TutorialPrefab("WeavingTutorial");
        Open(village);

        // One upgrade call takes the building from 0 to 11, and the checks below cover the rewards
        // granted along the way.
        village.UpgradeTo(0, 11);
        Assert.Equal(11, Save.LoadBuildingLevel(BuildingNames.TailorShop));
        Assert.True(Save.IsCharacterUnlocked(CharacterClass.Seamstress));
        Assert.Equal(0.1f, Save.LoadBuffInfo(StatName.DashCooldown), 3);
        Assert.True(Save.IsWeavingSystemUnlocked());
        // Unlocking weaving makes the weaving menu the building's sub-menu.
        Assert.Same(tailor.weavingSystemSubMenu, tailor.buildingSubMenu);
        Assert.True(Save.IsTutorialAlreadySeen(TutorialTypes.WeavingSystem));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ForgeUnlocksTheBlacksmithAtFifteenAndSmithingAtTwenty()
    {
        var (village, forge) = Enter<Forge>(BuildingNames.Forge);
        forge.smithingSystemSubMenu = village.AddSubMenu<SmithingSystemSubMenu>("SmithingMenu");
        forge.smithingSystemTutorialPrefab = village.TutorialPrefab("SmithingTutorial");
        Open(village);

        village.UpgradeTo(0, 20);
        Assert.Equal(20, Save.LoadBuildingLevel(BuildingNames.Forge));
        Assert.True(Save.IsCharacterUnlocked(CharacterClass.Blacksmith));
        // Only a positive weapon damage buff is checked, not an exact value.
        Assert.True(Save.LoadBuffInfo(StatName.WeaponDamage) > 0);
        Assert.True(Save.IsSmithingSystemUnlocked());
        Assert.Same(forge.smithingSystemSubMenu, forge.buildingSubMenu);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void RestaurantLevelsGiveAttackSpeedThenHealth()
    {
        var (village, restaurant) = Enter<Restaurant>(BuildingNames.Restaurant);
        restaurant.foodSystemSubMenu = village.AddSubMenu<FoodSystemMenu>("FoodMenu");
        Open(village);

        // Two levels give 0.02 attack speed and 1 max health, but not the food system yet.
        village.UpgradeTo(0, 2);
        Assert.Equal(0.02f, Save.LoadBuffInfo(StatName.AttackSpeed), 3);
        Assert.Equal(1f, Save.LoadBuffInfo(StatName.MaxHealth));
        Assert.False(Save.IsFoodSystemUnlocked());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SculptorsGalleryUnlocksTheSculptorThenSkillDamage()
    {
        var (village, gallery) = Enter<SculptorGallery>(BuildingNames.SculptorsGallery);
        gallery.blessingSystemSubMenu = village.AddSubMenu<BlessingSystemMenu>("BlessingMenu");
        Open(village);

        village.UpgradeTo(0, 4);
        Assert.True(Save.IsCharacterUnlocked(CharacterClass.Sculptor));
        // Reaching level 4 also discovers letter 0.
        Assert.True(Save.IsLetterDiscovered(0));
        Assert.Equal(0.2f, Save.LoadBuffInfo(StatName.SkillDamage), 3);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void LumberjackCabinIsUnselectableUntilFreedThenUnlocksTheLumberjack()
    {
        // A saved level of -1 leaves the cabin flagged as unselectable once the village opens.
        var (village, cabin) = Enter<LumberjackCabin>(BuildingNames.LumberjackCabin, -1);
        cabin.selectorBox = cabin.gameObject.AddComponent<BoxCollider2D>();
        cabin.woodcuttingSystemSubMenu = village.AddSubMenu<WoodcuttingSystemMenu>("WoodcuttingMenu");
        Open(village);
        Assert.True(cabin.cannotBeSelected);

        // Freed in a stage: level 0 on the next visit.
        EngineLoop.Reset();
        (village, cabin) = Enter<LumberjackCabin>(BuildingNames.LumberjackCabin, 0);
        cabin.selectorBox = cabin.gameObject.AddComponent<BoxCollider2D>();
        cabin.woodcuttingSystemSubMenu = village.AddSubMenu<WoodcuttingSystemMenu>("WoodcuttingMenu");
        cabin.secretExitsTutorialPrefab = village.TutorialPrefab("SecretExitsTutorial");
        Open(village);
        // Two levels unlock the Lumberjack and give 0.03 critical chance.
        village.UpgradeTo(0, 2);
        Assert.True(Save.IsCharacterUnlocked(CharacterClass.Lumberjack));
        Assert.Equal(0.03f, Save.LoadBuffInfo(StatName.CriticalChance), 3);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FishermansHutUnlocksTheFishermanThenMaterialDropChance()
    {
        var (village, hut) = Enter<FishermanHut>(BuildingNames.FishermansHut);
        hut.fishingSystemSubMenu = village.AddSubMenu<FishingSystemMenu>("FishingMenu");
        hut.rodrigoFishingTutorialPrefab = village.TutorialPrefab("RodrigoFishingTutorial");
        Open(village);

        village.UpgradeTo(0, 2);
        Assert.True(Save.IsCharacterUnlocked(CharacterClass.Fisherman));
        Assert.Equal(0.02f, Save.LoadBuffInfo(StatName.MaterialDropChance), 3);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FarmIsUnselectableUntilBuiltThenUnlocksTheFarmer()
    {
        var (village, farm) = Enter<Farm>(BuildingNames.Farm, -1);
        farm.selectorBox = farm.gameObject.AddComponent<BoxCollider2D>();
        farm.farmingSystemSubMenu = village.AddSubMenu<FarmingSystemMenu>("FarmingMenu");
        Open(village);
        // At saved level -1 the farm is also flagged as unselectable.
        Assert.True(farm.cannotBeSelected);

        EngineLoop.Reset();
        (village, farm) = Enter<Farm>(BuildingNames.Farm, 0);
        farm.selectorBox = farm.gameObject.AddComponent<BoxCollider2D>();
        farm.farmingSystemSubMenu = village.AddSubMenu<FarmingSystemMenu>("FarmingMenu");
        Open(village);
        // A single level from 0 is enough to unlock the Farmer.
        village.UpgradeTo(0, 1);
        Assert.True(Save.IsCharacterUnlocked(CharacterClass.Farmer));
        AssertNoScriptExceptions();
    }
}
