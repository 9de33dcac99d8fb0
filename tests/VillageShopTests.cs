/*
 * Drives the town square's and the pier's merchant menus with VillageMenus' simulated input, then
 * checks the saved gold and material counts. Each test calls Begin first, then seeds the save
 * state (building level, which merchant visits, material amounts, gold) before
 * VillageScene.Create. It then edits the scene's material definitions, adds the building and calls
 * Enter, in that order, before any menu input. The assertions read back through SaveStateManager
 * and the UI texts.
 */
using UnityEngine;
using Xunit;

// The town square's merchants and the pier's ship merchants: the visiting merchant's menu buys, sells and trades.
public class VillageShopTests : GameTest
{
    /// <summary>
    /// Resolves the SaveStateManager singleton on each use, so it only works once Begin has built
    /// the persistent managers.
    /// </summary>
    static SaveStateManager Save => SaveStateManager.instance;

    /// <summary>
    /// The managers have to be built before SetTutorialStatus, because Save reaches the save
    /// manager through that singleton.
    /// </summary>
    static void Begin()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
    }

    /// <summary>
    /// Tooltips are added before Activate. The two fixed 1/60 s steps let the activated scene run
    /// its first frames before a test sends input.
    /// </summary>
    static void Enter(VillageScene village)
    {
        VillageMenus.AddTooltips(village);
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void VisitingMerchantSellsMaterialsForGoldAndBuysTheSellableOnes()
    {
        Begin();
        Save.SaveBuildingLevel(BuildingNames.TownSquare, 1);
        VillageMenus.MerchantVisits(MerchantType.Merchant);
        Save.SaveMaterialInfo(1, 2);
        Save.SaveMaterialInfo(2, 10);
        VillageScene.GiveGold(100);
        VillageScene village = VillageScene.Create();
        // The seeded save holds 2 of material 1, 10 of material 2 and 100 gold.
        MaterialInfo offered = village.materials.materials[1], wanted = village.materials.materials[2];
        offered.isPurchaseable = true; offered.sellingPrice = 15;
        wanted.isSellable = true; wanted.materialValue = 7;
        TownSquare square = VillageBranchScene.AddTownSquare(village);
        Enter(village);
        Assert.Same(square.merchantSubMenu, square.buildingSubMenu);

        // Buy 3 of the known purchaseable material at 15 each.
        VillageMenus.OpenSubMenu(village, 0);
        VillageMenus.Select(village);
        // Selecting the item starts at quantity 1, and two Rights raise it to 3, so the shown cost
        // is 3 × 15 = 45.
        VillageMenus.Right(village, 2);
        Assert.Equal("45", ((MerchantMenu)square.merchantSubMenu).purchaseCostText.text);
        VillageMenus.Select(village);
        // Confirming pays 45 of the 100 gold, leaving 55, and adds 3 to the 2 held, giving 5.
        Assert.Equal(55, Save.LoadGoldAmount());
        Assert.Equal(5, Save.LoadMaterialAmount(1));

        // Back out of the item, switch to selling, and sell 4 of the sellable material at 7 each.
        VillageMenus.Back(village);
        VillageMenus.RightTrigger(village);
        VillageMenus.Select(village);
        // Three Rights give a quantity of 4, worth 4 × 7 = 28. Gold becomes 55 + 28 = 83 and
        // material 2 drops from 10 to 6.
        VillageMenus.Right(village, 3);
        VillageMenus.Select(village);
        Assert.Equal(83, Save.LoadGoldAmount());
        Assert.Equal(6, Save.LoadMaterialAmount(2));
        // The gold shown in the village UI must follow the saved amount.
        Assert.Equal("83", village.ui.goldAmountText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void VisitingTraderSwapsMaterialsOnlyWhenAllTheCostIsHeld()
    {
        Begin();
        Save.SaveBuildingLevel(BuildingNames.TownSquare, 2);
        VillageMenus.MerchantVisits(MerchantType.Trader);
        Save.SaveMaterialInfo(2, 7);
        VillageScene village = VillageScene.Create();
        MaterialInfo offer = village.materials.materials[4];
        offer.isTradeable = true;
        // Each unit of material 4 costs 3 of material 2, and 7 of material 2 are held.
        offer.materialsNeededForTrade = VillageMenus.Cost(village, 2, 3);
        TownSquare square = VillageBranchScene.AddTownSquare(village);
        ((TraderMenu)square.traderSubMenu).tradingMaterialDatabases.Add(VillageMenus.Database(offer));
        Enter(village);
        Assert.Same(square.traderSubMenu, square.buildingSubMenu);

        // 2 of the offer cost 6 of material 2.
        VillageMenus.OpenSubMenu(village, 0);
        VillageMenus.Select(village);
        VillageMenus.Right(village);
        VillageMenus.Select(village);
        // Buying 2 spends 6, so 7 − 6 = 1 is left.
        Assert.Equal(1, Save.LoadMaterialAmount(2));
        Assert.Equal(2, Save.LoadMaterialAmount(4));

        // 1 more needs 3 and only 1 is left: a notice, nothing changes.
        VillageMenus.Back(village);
        // Selecting the offer again and confirming at quantity 1 asks for 3 while only 1 is held.
        VillageMenus.Select(village);
        VillageMenus.Select(village);
        Assert.Equal(1, Save.LoadMaterialAmount(2));
        Assert.Equal(2, Save.LoadMaterialAmount(4));
        // The notice shows the key text NotEnoughMaterials.
        Assert.Equal("NotEnoughMaterials", village.ui.notificationPanel.notificationText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TraderTradesThePickedOfferAfterAKeyboardPageTurn()
    {
        Begin();
        Save.SaveBuildingLevel(BuildingNames.TownSquare, 2);
        VillageMenus.MerchantVisits(MerchantType.Trader);
        Save.SaveMaterialInfo(2, 7);
        // The control scheme is set before Create, so the menu runs with keyboard page turns.
        GameplayManager.instance.lastScreenControlScheme = "Keyboard&Mouse";
        VillageScene village = VillageScene.Create();
        // 11 offers (materials 3 to 13): page 2 holds only material 13, in slot 0.
        var offers = new MaterialInfo[11];
        for (int i = 0; i < offers.Length; i++)
        {
            offers[i] = village.materials.materials[3 + i];
            offers[i].isTradeable = true;
            offers[i].materialsNeededForTrade = VillageMenus.Cost(village, 2, 3);
        }
        TownSquare square = VillageBranchScene.AddTownSquare(village);
        ((TraderMenu)square.traderSubMenu).tradingMaterialDatabases.Add(VillageMenus.Database(offers));
        Enter(village);

        // Pick material 3 in slot 0, turn to page 2 (the selection stays), then confirm.
        VillageMenus.OpenSubMenu(village, 0);
        VillageMenus.Select(village);
        // The page turn arrives while material 3 is still selected in slot 0.
        village.manager.OnTurnPageRight(VillageScene.Performed());
        VillageMenus.Select(village);
        // The trade is for the offer picked before the turn: material 3 gains 1, material 13 gains
        // none, and material 2 falls from 7 to 4.
        Assert.Equal(1, Save.LoadMaterialAmount(3));
        Assert.Equal(0, Save.LoadMaterialAmount(13));
        Assert.Equal(4, Save.LoadMaterialAmount(2));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FishTraderAtThePierTradesFishForItems()
    {
        Begin();
        // A level 1 pier with a visiting FishTrader makes the pier open the fish trader menu. The
        // restaurant menu is assigned as well but is not the one opened.
        Save.SaveBuildingLevel(BuildingNames.Pier, 1);
        VillageMenus.ShipMerchantVisits(ShipMerchantType.FishTrader);
        Save.SaveMaterialInfo(6, 5); // fish
        VillageScene village = VillageScene.Create();
        MaterialInfo item = village.materials.materials[5];
        item.isTradeable = true;
        // Each item costs 2 of material 6, and 5 are held.
        item.fishNeededForTrade = VillageMenus.Cost(village, 6, 2);
        VillagePier pier = VillageBranchScene.AddPier(village);
        pier.fishTraderSubMenu = VillageMenus.BuildTraderMenu<FishTraderMenu>(village, "FishTraderMenu", VillageMenus.Database(item));
        pier.floatingRestaurantSubMenu = VillageMenus.BuildMerchantMenu<FloatingRestaurantMenu>(village, "FloatingRestaurantMenu");
        Enter(village);
        Assert.Same(pier.fishTraderSubMenu, pier.buildingSubMenu);

        VillageMenus.OpenSubMenu(village, 0);
        VillageMenus.Select(village);
        // One Right gives a quantity of 2, costing 4 fish: 5 − 4 = 1 is left and 2 items are
        // gained.
        VillageMenus.Right(village);
        VillageMenus.Select(village);
        Assert.Equal(1, Save.LoadMaterialAmount(6));
        Assert.Equal(2, Save.LoadMaterialAmount(5));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FloatingRestaurantSellsARecipeOnceThenListsTheRestOnce()
    {
        Begin();
        Save.SaveBuildingLevel(BuildingNames.Pier, 2);
        VillageMenus.ShipMerchantVisits(ShipMerchantType.FloatingRestaurant);
        Save.SaveMaterialInfo(1, 1);
        VillageScene.GiveGold(100);
        VillageScene village = VillageScene.Create();
        var recipe = ScriptableObject.CreateInstance<CollectibleRecipe>();
        recipe.materialType = MaterialType.Recipe;
        recipe.recipeToDiscoverID = 7;
        recipe.sellingPrice = 60;
        // The recipe's name comes from the Materials localization table, entry Recipe7.
        recipe.localizedMaterialName = new UnityEngine.Localization.LocalizedString("Materials", "Recipe7");
        MaterialInfo material = village.materials.materials[1];
        material.isPurchaseable = true; material.sellingPrice = 10;
        VillagePier pier = VillageBranchScene.AddPier(village);
        pier.fishTraderSubMenu = VillageMenus.BuildTraderMenu<FishTraderMenu>(village, "FishTraderMenu");
        var restaurant = VillageMenus.BuildMerchantMenu<FloatingRestaurantMenu>(village, "FloatingRestaurantMenu");
        restaurant.materialsSoldByRestaurant.Add(recipe);
        restaurant.materialsSoldByRestaurant.Add(material);
        pier.floatingRestaurantSubMenu = restaurant;
        Enter(village);
        Assert.Same(restaurant, pier.buildingSubMenu);

        VillageMenus.OpenSubMenu(village, 0);
        // The first select picks the recipe in slot 0, and the second buys it.
        VillageMenus.Select(village);
        VillageMenus.Select(village);
        // Buying the recipe discovers recipe 7 and takes 60 of the 100 gold.
        Assert.True(Save.IsRecipeDiscovered(7));
        Assert.Equal(40, Save.LoadGoldAmount());
        // The recipe leaves the list; the material is offered once.
        Assert.Same(material, restaurant.materialSlots[0].materialInfo);
        // An empty slot 1 shows the material is not listed twice.
        Assert.Null(restaurant.materialSlots[1].materialInfo);
        AssertNoScriptExceptions();
    }
}
