/*
 * Tests the village upgrade flow against the save: a refused upgrade for a missing material, an
 * unavailable building, the one-time upgrade tutorial, and for each building type the levels where
 * its system unlocks and where its slots, areas or caps grow. Each test sets up the persistent
 * managers and saved state, adds the building with its submenu, then drives upgrades and menu
 * input through the scene helpers. It checks the outcome in the save and in the menu state.
 * Several tests then relaunch on the same save with a plain building and check that the level
 * logic rebuilds the same values. Every test ends by asserting that no script exceptions occurred.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static VillageSystemsScene;

// The upgrade refusals, the first-visit tutorial, and each building's unlock levels
// reached through the player's upgrades (and agreeing with the level logic replayed on the next launch).
public class VillageBranchUpgradeTests : GameTest
{
    /// <summary>
    /// Evaluated on each use rather than cached, so it follows the singleton through the Relaunch
    /// calls below.
    /// </summary>
    static SaveStateManager Save => SaveStateManager.instance;

    [Fact]
    public void UpgradeMissingOneMaterialIsRefusedAndPaysNothing()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        // Four of material 3 and only one of material 5 are saved, against the level's need of 4
        // and 2 below, so exactly one material falls short.
        Save.SaveMaterialInfo(3, 4);
        Save.SaveMaterialInfo(5, 1);
        VillageScene.GiveGold(100);
        VillageScene village = VillageScene.Create();
        // With 100 gold against a price of 60, the gold and material 3 both suffice; the refusal
        // can only come from material 5 (1 of 2).
        VillageBuilding bank = village.AddBuilding<VillageBuilding>(BuildingNames.Bank, village.Level(60, (3, 4), (5, 2)));
        Open(village);

        // Index 0 is the only building added, the bank.
        village.Upgrade(0);
        Assert.Equal("NoMaterial", Notice(village));
        Assert.Equal(0, bank.currentBuildingLevel);
        Assert.Equal(100, GameplayManager.instance.GetGoldAmount());
        Assert.Equal(4, Save.LoadMaterialAmount(3)); // the material that was there is not spent either
        Assert.Equal(1, Save.LoadMaterialAmount(5));
        // The construction effect staying inactive shows no upgrade was started, not just that the
        // level was unchanged.
        Assert.False(bank.constructionEffect.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void UnavailableBuildingOpensItsPanelButIsNeverUpgraded()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        VillageScene.GiveGold(100);
        VillageScene village = VillageScene.Create();
        VillageBuilding hall = village.AddBuilding<VillageBuilding>(BuildingNames.TownHall, village.Level(10));
        // Marked after AddBuilding, so the building is placed normally but flagged before the
        // scene opens.
        hall.isUnavailable = true;
        Open(village);

        village.Upgrade(0);
        // The upgrade panel is still shown for it; only the purchase is withheld, as the unchanged
        // level and gold show.
        Assert.True(VillageBranchScene.Playing(village.ui.buildingUpgradeUI.animator, "Show"));
        Assert.Equal(0, hall.currentBuildingLevel);
        Assert.False(hall.constructionEffect.gameObject.activeSelf);
        Assert.Equal(100, GameplayManager.instance.GetGoldAmount());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FirstVisitOpensTheUpgradeTutorialAfterTwoSecondsOnlyOnce()
    {
        StartingScreenScene.BuildPersistentManagers();
        VillageScene village = VillageScene.Create();
        village.AddBuilding<VillageBuilding>(BuildingNames.TownHall);
        village.Activate();
        // At 1/60 s per frame, 110 frames is 1.83 s, just under the two-second delay.
        Frames(110); // 1.83 s
        Assert.Null(village.OpenTutorial());
        // Fifteen more frames make 125 in all, about 2.08 s, which passes the delay.
        Frames(15);
        TutorialInGameUIManager tutorial = village.OpenTutorial();
        Assert.NotNull(tutorial);
        // The seen flag is already set when the tutorial opens, and the relaunch at the end
        // depends on it.
        Assert.True(Save.IsTutorialAlreadySeen(TutorialTypes.VillageUpgrade));

        // While it is open, Select does not reach the buildings; Back closes it, then Select opens the panel.
        village.manager.SetSelectedBuilding(0);
        Select(village);
        Assert.False(VillageBranchScene.Playing(village.ui.buildingUpgradeUI.animator, "Show"));
        Back(village);
        // The close transition is completed by hand before the next Select is expected to reach
        // the building.
        tutorial.TransitionFinished();
        Select(village);
        Assert.True(VillageBranchScene.Playing(village.ui.buildingUpgradeUI.animator, "Show"));

        VillageBranchScene.Relaunch();
        village = VillageScene.Create();
        village.AddBuilding<VillageBuilding>(BuildingNames.TownHall);
        village.Activate();
        // 180 frames is 3 s, well past the delay, so the missing tutorial is due to the saved seen
        // flag, not to timing.
        Frames(180);
        Assert.Null(village.OpenTutorial());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void RestaurantUnlocksCookingAtThreeAndOpensPlatesAtFourteenAndTwentyFour()
    {
        // Entered at level 2, one below cooking's unlock, so the first upgrade is the one that
        // unlocks it.
        VillageScene village = Enter(BuildingNames.Restaurant, 2);
        Restaurant restaurant = village.AddBuilding<Restaurant>(BuildingNames.Restaurant);
        FoodSystemMenu food = restaurant.foodSystemSubMenu = FoodMenu(village);
        restaurant.foodSystemTutorialPrefab = village.TutorialPrefab("FoodTutorial");
        Open(village);
        // Before the unlock the restaurant has no submenu; the food menu is attached only at level
        // 3.
        Assert.Null(restaurant.buildingSubMenu);

        village.UpgradeTo(0, 3);
        Assert.True(Save.IsFoodSystemUnlocked());
        Assert.True(Save.IsRecipeDiscovered(0) && Save.IsRecipeDiscovered(1));
        Assert.Same(food, restaurant.buildingSubMenu);
        // Level 3 opens only the first of the three plates.
        Assert.Equal(new[] { false, true, true }, new[] { food.plateSlots[0].isLocked, food.plateSlots[1].isLocked, food.plateSlots[2].isLocked });

        village.UpgradeTo(0, 14);
        Assert.Equal(2, Save.LoadAmountOfFoodSystemSlotsUnlocked());
        village.UpgradeTo(0, 24);
        Assert.Equal(3, Save.LoadAmountOfFoodSystemSlotsUnlocked());
        OpenSubMenu(village);
        Assert.False(food.plateSlots[2].isLocked);
        Back(village);
        // Opening plates selects nothing: each plate reads -1, the empty marker also used for the
        // saved statue selection.
        Assert.Equal(new List<int> { -1, -1, -1 }, Save.LoadSelectedFoodRecipes());

        VillageBranchScene.Relaunch(); // the level logic replays level 24 to the same plates
        village = VillageScene.Create();
        // Only a plain building is added, so the slot count checked next cannot come from the
        // restaurant's menu.
        village.AddBuilding<VillageBuilding>(BuildingNames.Restaurant);
        Open(village);
        Assert.Equal(3, Save.LoadAmountOfFoodSystemSlotsUnlocked());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void GalleryUnlocksBlessingsAtFiveAndOpensDisplaysAtTwelveAndTwentyFive()
    {
        // Entered at level 4, one below the blessing unlock.
        VillageScene village = Enter(BuildingNames.SculptorsGallery, 4);
        SculptorGallery gallery = village.AddBuilding<SculptorGallery>(BuildingNames.SculptorsGallery);
        BlessingSystemMenu menu = gallery.blessingSystemSubMenu = BlessingMenu(village);
        gallery.blessingSystemTutorialPrefab = village.TutorialPrefab("BlessingTutorial");
        Open(village);

        village.UpgradeTo(0, 5);
        Assert.True(Save.IsBlessingSystemUnlocked());
        Assert.True(Save.IsStatueDiscovered(0) && Save.IsStatueDiscovered(1));
        Assert.Same(menu, gallery.buildingSubMenu);
        // At level 5 only the first display is open.
        Assert.True(menu.displaySlots[1].isLocked);

        village.UpgradeTo(0, 12);
        Assert.Equal(2, Save.LoadAmountOfBlessingSystemSlotsUnlocked());
        village.UpgradeTo(0, 25);
        Assert.Equal(3, Save.LoadAmountOfBlessingSystemSlotsUnlocked());
        OpenSubMenu(village);
        Assert.False(menu.displaySlots[2].isLocked);

        VillageBranchScene.Relaunch();
        village = VillageScene.Create();
        village.AddBuilding<VillageBuilding>(BuildingNames.SculptorsGallery);
        Open(village);
        Assert.Equal(3, Save.LoadAmountOfBlessingSystemSlotsUnlocked());
        AssertNoScriptExceptions();
    }

    /// <summary>Opens the improving menu, presses Select on its skill point panel the given times (each buys a
    /// point unless the system level's cap refuses it), and closes the menu again.</summary>
    static void BuyPoints(VillageScene village, int times)
    {
        OpenSubMenu(village);
        Select(village); // the skill point panel
        for (int i = 0; i < times; i++) Select(village);
        // The first Back leaves the skill point panel and the second closes the improving menu.
        Back(village);
        Back(village);
    }

    [Fact]
    public void TailorLevelTwelveRaisesTheWeavingLevelSoTheClothingCapGrows()
    {
        VillageScene village = Enter(BuildingNames.TailorShop, 11);
        Save.SaveUnlockedCharacter(CharacterClass.Seamstress);
        Save.SaveMaterialInfo(0, 10);
        TailorShop tailor = village.AddBuilding<TailorShop>(BuildingNames.TailorShop);
        WeavingSystemSubMenu menu = tailor.weavingSystemSubMenu =
            ImprovingMenu<WeavingSystemSubMenu, WeavingSystemSlot, WeavingSkillTreeManager, WeavingSkillTreeNode>(
                village, CharacterClass.Seamstress, 3, Cost(village, (0, 1)), new Skill(10));
        // Caps indexed by system level: level 0 allows 0 points, level 1 allows 1, level 2 allows
        // 3.
        menu.maxLevelsPerSystemLevel = new List<int> { 0, 1, 3 };
        Open(village);

        BuyPoints(village, 2); // the second is over the level-1 cap
        Assert.Equal(1, Save.LoadWeavingSystemWeaponLevel(CharacterClass.Seamstress));
        // Ten minus one: only the accepted purchase took its single unit of material 0; the
        // refused one took nothing.
        Assert.Equal(9, Save.LoadMaterialAmount(0));

        // At level 12 the weaving system goes from 1 to 2, so the cap rises from 1 to 3 and one
        // more point fits.
        village.UpgradeTo(0, 12);
        Assert.Equal(2, Save.LoadWeavingSystemLevel());
        BuyPoints(village, 1);
        Assert.Equal(2, Save.LoadWeavingSystemWeaponLevel(CharacterClass.Seamstress));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ForgeLevelTwentyFourRaisesTheSmithingLevelSoTheWeaponCapGrows()
    {
        VillageScene village = Enter(BuildingNames.Forge, 23);
        Save.SaveUnlockedCharacter(CharacterClass.Blacksmith);
        Save.SaveMaterialInfo(0, 10);
        Forge forge = village.AddBuilding<Forge>(BuildingNames.Forge);
        SmithingSystemSubMenu menu = forge.smithingSystemSubMenu =
            ImprovingMenu<SmithingSystemSubMenu, SmithingSystemSlot, SmithingSkillTreeManager, WeaponSkillTreeNode>(
                village, CharacterClass.Blacksmith, 3, Cost(village, (0, 1)), new Skill(20));
        // The same cap table as the tailor: one point at smithing level 1, up to three at level 2.
        menu.maxLevelsPerSystemLevel = new List<int> { 0, 1, 3 };
        Open(village);

        BuyPoints(village, 2);
        Assert.Equal(1, Save.LoadSmithingSystemWeaponLevel(CharacterClass.Blacksmith));

        // Level 24 lifts the smithing level to 2, which makes room for the second point.
        village.UpgradeTo(0, 24);
        Assert.Equal(2, Save.LoadSmithingSystemLevel());
        BuyPoints(village, 1);
        Assert.Equal(2, Save.LoadSmithingSystemWeaponLevel(CharacterClass.Blacksmith));
        AssertNoScriptExceptions();
    }

    /// <summary>As many gathering areas (or crops) as the building unlocks by the levels a test reaches.</summary>
    static GatheringAreaInfo[] Areas(VillageScene village, int count)
    {
        // The count is sized to the most areas or crops a test reaches, for example 7 for the
        // farm's crops.
        var areas = new GatheringAreaInfo[count];
        for (int i = 0; i < count; i++) areas[i] = Area(village, 7 + i, 10, 11, 12);
        return areas;
    }

    [Fact]
    public void LumberjackCabinUnlocksWoodcuttingAtThreeThenMoreWoodAndASecondSlot()
    {
        VillageScene village = Enter(BuildingNames.LumberjackCabin, 2);
        LumberjackCabin cabin = village.AddBuilding<LumberjackCabin>(BuildingNames.LumberjackCabin);
        cabin.selectorBox = cabin.gameObject.AddComponent<BoxCollider2D>();
        WoodcuttingSystemMenu menu = cabin.woodcuttingSystemSubMenu =
            GatheringMenu<WoodcuttingSystemMenu, WoodcuttingAreaSelectionMenu>(village, Areas(village, 3));
        cabin.woodgatheringSystemTutorialPrefab = village.TutorialPrefab("WoodgatheringTutorial");
        Open(village);

        village.UpgradeTo(0, 3);
        Assert.True(Save.IsWoodcuttingSystemUnlocked());
        Assert.Same(menu, cabin.buildingSubMenu);
        Assert.Equal(new[] { false, true }, new[] { menu.menuSlots[0].isLocked, menu.menuSlots[1].isLocked });
        // At level 3 the woodcutting maximum shows as 500.
        Assert.Equal("500", menu.maxAmountText.text);

        village.UpgradeTo(0, 4);
        // Level 4 raises the saved amount per run to 30; by level 11 the menu shows 60.
        Assert.Equal(30, Save.LoadWoodcuttingSystemAmountPerRun());
        village.UpgradeTo(0, 11);
        Assert.Equal(2, Save.LoadWoodcuttingSystemSlotsUnlocked());
        OpenSubMenu(village);
        Assert.False(menu.menuSlots[1].isLocked);
        Assert.Equal("60 PerRun", menu.amountPerRunText.text);
        Back(village);

        village.UpgradeTo(0, 17); // each of levels 14 and 17 adds 0.05 to the extra material chance
        // 0.4 less the two 0.05 steps at levels 14 and 17 means the chance stood at 0.3 before
        // level 14.
        Assert.Equal(0.4f, Save.LoadWoodcuttingSystemExtraMaterialChance(), 3);
        VillageBranchScene.Relaunch(); // the level logic replays level 17 to the same chance
        village = VillageScene.Create();
        village.AddBuilding<VillageBuilding>(BuildingNames.LumberjackCabin);
        Open(village);
        Assert.Equal(0.4f, Save.LoadWoodcuttingSystemExtraMaterialChance(), 3);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FishermansHutUnlocksFishingAtThreeThenASecondAreaAndSlot()
    {
        VillageScene village = Enter(BuildingNames.FishermansHut, 2);
        FishermanHut hut = village.AddBuilding<FishermanHut>(BuildingNames.FishermansHut);
        FishingSystemMenu menu = hut.fishingSystemSubMenu =
            GatheringMenu<FishingSystemMenu, FishingAreaSelectionMenu>(village, Areas(village, 3));
        hut.fishingSystemTutorialPrefab = village.TutorialPrefab("FishingTutorial");
        Open(village);

        village.UpgradeTo(0, 3);
        Assert.True(Save.IsFishingSystemUnlocked());
        Assert.Same(menu, hut.buildingSubMenu);
        // At level 3 the big fish chance shows as 25%.
        Assert.Equal("25%", menu.bigFishChanceText.text);

        village.UpgradeTo(0, 4);
        // Level 4 adds a second fishing area; the third comes at level 10, checked only after the
        // relaunch.
        Assert.Equal(2, Save.LoadAmountOfUnlockedFishingAreas());
        village.UpgradeTo(0, 13);
        Assert.Equal(2, Save.LoadFishingSystemSlotsUnlocked());
        OpenSubMenu(village);
        Assert.False(menu.menuSlots[1].isLocked);
        Assert.True(menu.selectAreaMenu.areaSelectionSlots[1].gameObject.activeSelf); // the second area is offered

        VillageBranchScene.Relaunch();
        village = VillageScene.Create();
        village.AddBuilding<VillageBuilding>(BuildingNames.FishermansHut);
        Open(village);
        // The live upgrades went past level 10 to 13, so the save already holds three areas when
        // the replay is checked.
        Assert.Equal(3, Save.LoadAmountOfUnlockedFishingAreas()); // a third at level 10
        Assert.Equal(2, Save.LoadFishingSystemSlotsUnlocked());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FarmUnlocksFarmingAtTwoThenMoreCropsAndASecondSlot()
    {
        VillageScene village = Enter(BuildingNames.Farm, 1);
        Farm farm = village.AddBuilding<Farm>(BuildingNames.Farm);
        farm.selectorBox = farm.gameObject.AddComponent<BoxCollider2D>();
        FarmingSystemMenu menu = farm.farmingSystemSubMenu =
            GatheringMenu<FarmingSystemMenu, FarmingCropSelectionMenu>(village, Areas(village, 7));
        Open(village);

        village.UpgradeTo(0, 2);
        Assert.True(Save.IsFarmingSystemUnlocked());
        Assert.Same(menu, farm.buildingSubMenu);
        // Level 2 unlocks five crops and level 7 raises them to seven, which is why seven crop
        // entries are built.
        Assert.Equal(5, Save.LoadAmountOfCropsUnlocked());
        Assert.Equal("5%", menu.doubleHarvestChanceText.text);

        village.UpgradeTo(0, 7);
        Assert.Equal(7, Save.LoadAmountOfCropsUnlocked());
        village.UpgradeTo(0, 9);
        Assert.Equal(2, Save.LoadFarmingSystemSlotsUnlocked());
        OpenSubMenu(village);
        Assert.False(menu.menuSlots[1].isLocked);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void LaboratoryLevelTwoUnlocksElixirsAndMarksTheNewLetterInTheMailbox()
    {
        VillageScene village = Enter(BuildingNames.Laboratory, 1);
        VillageMenus.AddTooltips(village);
        Laboratory lab = village.AddBuilding<Laboratory>(BuildingNames.Laboratory);
        lab.selectorBox = lab.gameObject.AddComponent<BoxCollider2D>();
        ElixirSystemMenu menu = lab.elixirSystemSubMenu = VillageMenus.BuildElixirMenu(village);
        Elixir first = menu.elixirDatabase.elixirs[0];
        lab.elixirSystemTutorialPrefab = village.TutorialPrefab("ElixirTutorial");
        // A letter with id 24 is placed in the mail database so the level-2 unlock has that letter
        // to discover.
        var letter = ScriptableObject.CreateInstance<Letter>();
        letter.id = 24;
        letter.localizedLetter = new UnityEngine.Localization.LocalizedString("Mail", "Letter24");
        village.ui.mailSystemUI.letterDatabase.letters.Add(letter);
        Mailbox mailbox = village.AddMailbox();
        Open(village);
        // Before the upgrade the mailbox shows no mail, so the later NewMail state is caused by
        // the unlock.
        Assert.True(VillageBranchScene.Playing(mailbox.animator, "NoMail"));

        village.UpgradeTo(0, 2);
        Assert.True(Save.IsElixirSystemUnlocked());
        // Discovery stops at elixir 2: elixirs up to 2 are discovered and elixir 3 is not.
        Assert.True(Save.IsElixirDiscovered(2));
        Assert.False(Save.IsElixirDiscovered(3));
        Assert.True(Save.IsLetterDiscovered(24));
        Assert.True(VillageBranchScene.Playing(mailbox.animator, "NewMail"));
        Assert.Same(menu, lab.buildingSubMenu);
        OpenSubMenu(village);
        // The first menu slot holds the database's first elixir itself, while the fourth slot,
        // past the three discovered elixirs, holds none.
        Assert.Same(first, menu.elixirMenuSlots[0].elixir);
        Assert.Null(menu.elixirMenuSlots[3].elixir);
        AssertNoScriptExceptions();
    }
}
