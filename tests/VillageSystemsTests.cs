using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static VillageSystemsScene;

// The sub-menus the village buildings open (cooking, sculpting, weaving, smithing, gathering), driven
// through VillageManager's input as the player would.
public class VillageSystemsTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    [Fact]
    public void RestaurantCooksARecipeThenPlatesItAndSavesThePlatesOnClose()
    {
        VillageScene village = Enter(BuildingNames.Restaurant, 3); // level 3: food system, recipes 0 and 1, one plate
        Restaurant restaurant = village.AddBuilding<Restaurant>(BuildingNames.Restaurant);
        FoodSystemMenu food = restaurant.foodSystemSubMenu = FoodMenu(village); // recipe 0 costs 3 of material 0, recipe 1 2 of material 1
        Save.SaveMaterialInfo(0, 5);
        Open(village);

        OpenSubMenu(village);
        Select(village); // recipe 0 is not cooked yet
        Assert.Equal("CookFirst", Notice(village));
        RightTrigger(village); // cook it
        Assert.True(Save.IsRecipeUnlocked(0));
        Assert.Equal(2, Save.LoadMaterialAmount(0));

        village.manager.MoveSelectorRight(); // recipe 1: no material 1
        RightTrigger(village);
        Assert.Equal("NoMaterialsToCook", Notice(village));
        Assert.False(Save.IsRecipeUnlocked(1));

        village.manager.MoveSelectorLeft();
        Select(village); // onto the free plate
        Assert.Same(food.foodRecipeDatabase.foodRecipes[0], food.plateSlots[0].foodRecipe);
        village.manager.MoveSelectorUp(); // to the plates
        Select(village); // take it off
        Assert.Null(food.plateSlots[0].foodRecipe);
        village.manager.MoveSelectorDown();
        Select(village);
        Back(village); // closes the menu
        Assert.Equal(new List<int> { 0 }, Save.LoadSelectedFoodRecipes());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void GallerySculptsAStatueThenDisplaysItAndBlessesWithItOnClose()
    {
        VillageScene village = Enter(BuildingNames.SculptorsGallery, 5); // level 5: blessings, statues 0 and 1, one display
        SculptorGallery gallery = village.AddBuilding<SculptorGallery>(BuildingNames.SculptorsGallery);
        BlessingSystemMenu menu = gallery.blessingSystemSubMenu = BlessingMenu(village); // statue 0 costs 4 of material 2
        Save.SaveMaterialInfo(2, 4);
        Open(village);

        OpenSubMenu(village);
        RightTrigger(village); // sculpt statue 0
        Assert.True(Save.IsStatueUnlocked(0));
        Assert.Equal(0, Save.LoadMaterialAmount(2));
        Select(village); // onto the display
        village.manager.MoveSelectorUp();
        Select(village); // off again
        Assert.Null(menu.displaySlots[0].blessingStatue);
        village.manager.MoveSelectorDown();
        Select(village);
        Back(village);

        Assert.Equal(new List<int> { 0 }, Save.LoadSelectedBlessingStatues());
        Assert.Equal(new[] { menu.blessingStatueDatabase.blessingStatues[0] }, BlessingSystemManager.instance.currentStatues);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TurningTheGalleryPageClosesTheSculptPanelOfTheLockedStatue()
    {
        VillageScene village = Enter(BuildingNames.SculptorsGallery, 5);
        SculptorGallery gallery = village.AddBuilding<SculptorGallery>(BuildingNames.SculptorsGallery);
        BlessingSystemMenu menu = gallery.blessingSystemSubMenu = BlessingMenu(village);
        foreach (BlessingStatue statue in menu.blessingStatueDatabase.blessingStatues)
            Save.DiscoverStatue(statue.blessingStatueID); // 15 statues: two gallery pages
        Save.SaveMaterialInfo(2, 4); // enough for one statue: 0 and 10 each cost 4 of material 2
        Open(village);

        OpenSubMenu(village); // slot 0: statue 0, locked, its sculpt panel open
        village.manager.OnTurnPageRight(VillageScene.Performed()); // slot 0 now shows statue 10
        RightTrigger(village);
        Assert.False(Save.IsStatueUnlocked(10));
        Assert.Equal(4, Save.LoadMaterialAmount(2));

        village.manager.OnTurnPageLeft(VillageScene.Performed()); // back to statue 0: the panel shows again
        RightTrigger(village);
        Assert.True(Save.IsStatueUnlocked(0));
        Assert.Equal(0, Save.LoadMaterialAmount(2));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void WeavingBuysSkillPointsThenSkillsWithTheirRulesAndSavesOnClose()
    {
        VillageScene village = Enter(BuildingNames.TailorShop, 11); // level 11: weaving system level 1
        Save.SaveUnlockedCharacter(CharacterClass.Seamstress);
        Save.SaveMaterialInfo(0, 10);
        TailorShop tailor = village.AddBuilding<TailorShop>(BuildingNames.TailorShop);
        WeavingSystemSubMenu menu = tailor.weavingSystemSubMenu =
            ImprovingMenu<WeavingSystemSubMenu, WeavingSystemSlot, WeavingSkillTreeManager, WeavingSkillTreeNode>(
                village, CharacterClass.Seamstress, 3, Cost(village, (0, 5)),
                new Skill(10, maxLevel: 2), new Skill(11, requires: new[] { 10 }), new Skill(12, contrary: new[] { 10 }));
        ImprovementSkillTreeManager tree = menu.improvementSlots[0].skillTree;
        Open(village);

        OpenSubMenu(village);
        Select(village); // the skill point panel
        Select(village); // two points, 5 material each
        Select(village);
        Assert.Equal(0, Save.LoadMaterialAmount(0));
        Assert.Equal(2, Save.LoadWeavingSystemWeaponLevel(CharacterClass.Seamstress));
        Assert.Equal(2, Save.LoadWeavingSystemSkillPointAmount(CharacterClass.Seamstress));

        Back(village);
        RightBumper(village); // the skill tree
        Select(village); // skill 10: 1 (success, a point spent)
        tree.SelectNode(1);
        Select(village); // skill 11 needs 10 on a fresh tree: 2
        Assert.Equal("NoPreRequisites", Notice(village));
        tree.SelectNode(2);
        Select(village); // skill 12 is contrary to 10: 3
        Assert.Equal("BlockedSkill", Notice(village));
        tree.SelectNode(0);
        Select(village); // the last point
        Select(village); // none left: 0
        Assert.Equal("NoSkillPoints", Notice(village));
        Assert.Equal(2, tree.GetCurrentSkills()[10]);

        LeftTrigger(village); // reset: the points come back and 12 is free again
        tree.SelectNode(2);
        Select(village);
        Back(village);
        Back(village); // closes the menu, saving the tree
        Assert.Equal(1, Save.LoadWeavingSystemSkillPointAmount(CharacterClass.Seamstress));
        Assert.Equal(new Dictionary<int, int> { [12] = 1 }, new Dictionary<int, int>(Save.LoadWeavingSystemSkills(CharacterClass.Seamstress)));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void MovingDownOntoAWeavingSlotBelowTheViewScrollsTheListToIt()
    {
        VillageScene village = Enter(BuildingNames.TailorShop, 11);
        Save.SaveUnlockedCharacter(CharacterClass.Seamstress);
        Save.SaveUnlockedCharacter(CharacterClass.Chef);
        TailorShop tailor = village.AddBuilding<TailorShop>(BuildingNames.TailorShop);
        WeavingSystemSubMenu menu = tailor.weavingSystemSubMenu = AddSlot<WeavingSystemSubMenu, WeavingSystemSlot, WeavingSkillTreeManager, WeavingSkillTreeNode>(
            ImprovingMenu<WeavingSystemSubMenu, WeavingSystemSlot, WeavingSkillTreeManager, WeavingSkillTreeNode>(
                village, CharacterClass.Seamstress, 3, Cost(village, (0, 5)), new Skill(10)),
            CharacterClass.Chef, 3, Cost(village, (0, 5)), new Skill(11)); // the Chef's slot lies below the view
        Open(village);

        OpenSubMenu(village);
        village.manager.MoveSelectorDown(); // onto the Chef: the list scrolls up one slot
        Assert.Equal(200, menu.contentPanel.anchoredPosition.y);
        Assert.True(menu.improvementSlots[1].selector.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SmithingSpendsMaterialsOnlyWhenAllAreThereAndSavesTheWeaponTree()
    {
        VillageScene village = Enter(BuildingNames.Forge, 20); // level 20: smithing system level 1
        Save.SaveUnlockedCharacter(CharacterClass.Blacksmith);
        Save.SaveMaterialInfo(0, 7);
        Save.SaveMaterialInfo(1, 4);
        Forge forge = village.AddBuilding<Forge>(BuildingNames.Forge);
        forge.smithingSystemSubMenu =
            ImprovingMenu<SmithingSystemSubMenu, SmithingSystemSlot, SmithingSkillTreeManager, WeaponSkillTreeNode>(
                village, CharacterClass.Blacksmith, 3, Cost(village, (0, 5), (1, 2)), new Skill(20));
        Open(village);

        OpenSubMenu(village);
        Select(village);
        Select(village); // a point: 5 + 2 spent
        Select(village); // 2 of material 0 left: nothing spent
        Assert.Equal("NotEnoughMaterials", Notice(village));
        Assert.Equal(2, Save.LoadMaterialAmount(0));
        Assert.Equal(2, Save.LoadMaterialAmount(1));
        Assert.Equal(1, Save.LoadSmithingSystemWeaponLevel(CharacterClass.Blacksmith));

        Back(village);
        RightBumper(village);
        Select(village); // skill 20
        Back(village);
        Back(village);
        Assert.Equal(0, Save.LoadSmithingSystemSkillPointAmount(CharacterClass.Blacksmith));
        Assert.Equal(1, Save.LoadSmithingSystemSkills(CharacterClass.Blacksmith)[20]);
        AssertNoScriptExceptions();
    }

    /// <summary>A gathering building at its system level with as many areas as it unlocks there (ids 7, 8...; each
    /// gives materials 10, 11, 12); the menu's slot 0 is given area 7 and the menu closed, as the player does.</summary>
    static VillageScene StartGathering<TBuilding, TMenu, TPicker>(BuildingNames type, int level, System.Action<TBuilding, TMenu> bind, int areas = 1)
        where TBuilding : VillageBuilding where TMenu : GatheringSystemMenu where TPicker : GatheringAreaSelectionMenu
    {
        VillageScene village = Enter(type, level);
        TBuilding building = village.AddBuilding<TBuilding>(type);
        bind(building, GatheringMenu<TMenu, TPicker>(village, Enumerable.Range(7, areas).Select(id => Area(village, id, 10, 11, 12)).ToArray()));
        Open(village);
        OpenSubMenu(village);
        Select(village); // empty slot 0: the area picker
        Select(village); // its first area
        Back(village); // closes the menu: saved, and the manager reloads it
        return village;
    }

    [Fact]
    public void WoodcuttingSlotGathersAfterEachRunUpToTheMaxThenIsCollected()
    {
        VillageScene village = StartGathering<LumberjackCabin, WoodcuttingSystemMenu, WoodcuttingAreaSelectionMenu>(
            BuildingNames.LumberjackCabin, 3, (cabin, menu) => cabin.woodcuttingSystemSubMenu = menu);
        WoodcuttingSystemMenu menu = ((LumberjackCabin)village.manager.buildings[0]).woodcuttingSystemSubMenu;
        Assert.Equal(7, Save.LoadWoodcuttingSavedData()[0].Keys.Single());

        Save.SetWoodcuttingSystemAmountPerRun(20);
        Save.SetWoodcuttingSystemMaxAmount(30);
        Save.SetWoodcuttingSystemExtraMaterialChance(1f);
        WoodcuttingSystemManager.instance.GatherMaterialsAfterRun(); // at a run's end
        WoodcuttingSystemManager.instance.GatherMaterialsAfterRun();
        WoodcuttingSystemManager.instance.GatherMaterialsAfterRun(); // full: nothing more
        Assert.Equal(new[] { 30, 2, 2 }, Save.LoadWoodcuttingSavedData()[0][7].Values.ToArray());

        Save.SaveMaterialInfo(10, 5);
        OpenSubMenu(village); // the slot shows what was gathered, full
        Assert.Equal(GatheringSlotState.Full, menu.menuSlots[0].currentState);
        Select(village); // collect
        Assert.Equal(35, Save.LoadMaterialAmount(10));
        Assert.Equal(2, Save.LoadMaterialAmount(11));
        Back(village);
        Assert.Equal(new[] { 0, 0, 0 }, Save.LoadWoodcuttingSavedData()[0][7].Values.ToArray());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FishingSlotAddsBigAndGiantFishByThePerRunAmount()
    {
        StartGathering<FishermanHut, FishingSystemMenu, FishingAreaSelectionMenu>(
            BuildingNames.FishermansHut, 3, (hut, menu) => hut.fishingSystemSubMenu = menu);
        Save.SetFishingSystemAmountPerRun(30);
        Save.SetFishingSystemBigFishChance(1f);
        Save.SetFishingSystemGiantFishChance(1f);
        FishingSystemManager.instance.GatherMaterialsAfterRun();
        Assert.Equal(new[] { 30, 6, 3 }, Save.LoadFishingSavedData()[0][7].Values.ToArray());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FarmingSlotHarvestsDoubleOnALuckyRun()
    {
        StartGathering<Farm, FarmingSystemMenu, FarmingCropSelectionMenu>(
            BuildingNames.Farm, 2, (farm, menu) => farm.farmingSystemSubMenu = menu, areas: 5); // five crops at first
        Save.SetFarmingSystemAmountPerRun(25);
        Save.SetFarmingSystemDoubleChance(1f);
        FarmingSystemManager.instance.GatherMaterialsAfterRun();
        Assert.Equal(new[] { 50, 0, 0 }, Save.LoadFarmingSavedData()[0][7].Values.ToArray());
        AssertNoScriptExceptions();
    }
}
