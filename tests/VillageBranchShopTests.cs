/*
 * Drives the village's bank, town square, pier, merchant, trader and mailbox through the
 * VillageScene, VillageMenus and VillageBranchScene helpers, and reads the results back from
 * SaveStateManager. Each test first calls Begin, then seeds the save and builds a village holding
 * only the buildings it needs. Enter comes next, before any menu input. Two tests call Relaunch
 * and rebuild a bare VillageBuilding, to check that rates, chances and caps are restored from the
 * saved level on a fresh session.
 */
using UnityEngine;
using UnityEngine.Localization;
using Xunit;

// Bank levels and its capped growth, the merchant buildings' levels, the merchant's
// quantity limits and mode switch, the trader's tiers, and the mailbox's new-mail marker.
public class VillageBranchShopTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    /// <summary>
    /// Runs before any village exists; it goes through SaveStateManager.instance, so it must follow
    /// BuildPersistentManagers.
    /// </summary>
    static void Begin()
    {
        StartingScreenScene.BuildPersistentManagers();
        // Marks every TutorialTypes value as seen, so these tests need no tutorial prefabs.
        foreach (TutorialTypes t in System.Enum.GetValues(typeof(TutorialTypes))) Save.SetTutorialStatus(t, true);
    }

    /// <summary>
    /// Tooltips are added before Activate, and two 1/60 s steps follow, so the village has started
    /// before a test drives its menus.
    /// </summary>
    static void Enter(VillageScene village)
    {
        VillageMenus.AddTooltips(village);
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void BankLevelFiveRaisesTheRateAndGrowthStopsAtTheCap()
    {
        Begin();
        // At level 4 the rate is 0.05 and the maximum is already 30000. Starting 1000 below the
        // cap lets a single yield cross it.
        Save.SaveBuildingLevel(BuildingNames.Bank, 4); // max 30000 since level 3
        Save.SetFinancingSystemAmountCollected(29000);
        VillageScene village = VillageScene.Create();
        Bank bank = village.AddBuilding<Bank>(BuildingNames.Bank);
        bank.financingSystem = VillageMenus.BuildBankMenu(village);
        Enter(village);
        Assert.Equal(0.05f, Save.LoadFinancingSystemAmountPerRun(), 3);

        // UpgradeTo's first argument is the building's index in the order added; here 0 is the
        // bank.
        village.UpgradeTo(0, 5);
        Assert.Equal(0.06f, Save.LoadFinancingSystemAmountPerRun(), 3);
        FinancingSystemManager.instance.YieldGoldAfterRun(); // 29000 * 1.06 = 30740: held at the cap
        Assert.Equal(30000, Save.LoadFinancingSystemCollectedAmount());
        // A second yield at the cap leaves the sum at 30000.
        FinancingSystemManager.instance.YieldGoldAfterRun();
        Assert.Equal(30000, Save.LoadFinancingSystemCollectedAmount());

        VillageBranchScene.Relaunch(); // the level logic replays the same rate and cap
        village = VillageScene.Create();
        // A bare VillageBuilding with no menu is enough: the rate and cap are read back from the
        // save.
        village.AddBuilding<VillageBuilding>(BuildingNames.Bank);
        Enter(village);
        Assert.Equal(0.06f, Save.LoadFinancingSystemAmountPerRun(), 3);
        Assert.Equal(30000, Save.LoadFinancingSystemMaxAmount());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TownSquareAndPierLevelsUnlockTheSecondVisitorsAndRaiseTheirChances()
    {
        Begin();
        Save.SaveBuildingLevel(BuildingNames.TownSquare, 1);
        Save.SaveBuildingLevel(BuildingNames.Pier, 1);
        VillageScene village = VillageScene.Create();
        VillageBranchScene.AddTownSquare(village);
        VillagePier pier = VillageBranchScene.AddPier(village);
        Enter(village);
        Assert.Equal(0.2f, Save.LoadMerchantEncounterChance(), 3);

        // Index 0 is the town square and index 1 the pier, in the order they were added.
        village.UpgradeTo(0, 2);
        Assert.True(Save.IsMerchantUnlocked(MerchantType.Trader));
        village.UpgradeTo(0, 3);
        Assert.Equal(0.35f, Save.LoadMerchantEncounterChance(), 3);
        village.UpgradeTo(0, 4);
        Assert.Equal(0.5f, Save.LoadMerchantEncounterChance(), 3);
        // Level 4 raises the chance, but the Dealer stays locked.
        Assert.False(Save.IsMerchantUnlocked(MerchantType.Dealer));

        village.UpgradeTo(1, 2);
        Assert.True(Save.IsShipMerchantUnlocked(ShipMerchantType.FloatingRestaurant));
        village.UpgradeTo(1, 3);
        Assert.Equal(0.35f, Save.LoadShipMerchantEncounterChance(), 3);

        VillageBranchScene.Relaunch();
        village = VillageScene.Create();
        // Only the town square is rebuilt, yet the pier's 0.35 still reads back, so both chances
        // come from the save.
        village.AddBuilding<VillageBuilding>(BuildingNames.TownSquare);
        Enter(village);
        Assert.Equal(0.5f, Save.LoadMerchantEncounterChance(), 3);
        Assert.Equal(0.35f, Save.LoadShipMerchantEncounterChance(), 3);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void MerchantQuantityStaysBetweenOneAndTheLimitAndTheTriggerSwitchesModeOnlyWithNothingSelected()
    {
        Begin();
        Save.SaveBuildingLevel(BuildingNames.TownSquare, 1);
        VillageMenus.MerchantVisits(MerchantType.Merchant);
        // One of material 1 and 30 of material 2 are owned; with 50 gold, material 1 is sold to
        // the player at 2 each and material 2 bought from them at 3 each.
        Save.SaveMaterialInfo(1, 1);
        Save.SaveMaterialInfo(2, 30);
        VillageScene.GiveGold(50);
        VillageScene village = VillageScene.Create();
        MaterialInfo offered = village.materials.materials[1], wanted = village.materials.materials[2];
        offered.isPurchaseable = true; offered.sellingPrice = 2;
        wanted.isSellable = true; wanted.materialValue = 3;
        TownSquare square = VillageBranchScene.AddTownSquare(village);
        MerchantMenu menu = (MerchantMenu)square.merchantSubMenu;
        Enter(village);

        // Buying: the quantity never drops below 1 and is capped at 99999.
        VillageMenus.OpenSubMenu(village, 0);
        // Select takes the first slot's material (the offered one). The left trigger then lowers
        // the quantity, which stays at 1.
        VillageMenus.Select(village);
        village.manager.OnLeftTriggerPressed(VillageScene.Performed());
        Assert.Equal("1", menu.materialAmountText.text);
        // Starting at 1, 1001 presses at +100 would reach 100101, so the quantity stops at 99999.
        // The cost is then 99999 × 2 = 199998.
        for (int i = 0; i < 1001; i++) VillageMenus.RightTrigger(village); // +100 each, not a mode switch
        Assert.Equal("99999", menu.materialAmountText.text);
        Assert.Equal("199998", menu.purchaseCostText.text);
        VillageMenus.Select(village); // far more than the gold
        Assert.Equal("NotEnoughGold", village.ui.notificationPanel.notificationText.text);
        Assert.Equal(50, Save.LoadGoldAmount());

        // Back drops the item; the trigger now switches to selling, where the quantity is capped at what is owned.
        VillageMenus.Back(village);
        // With no item selected, the right trigger switches the mode instead of changing the
        // quantity.
        VillageMenus.RightTrigger(village);
        Assert.Equal("Sell", menu.actionButtonText.text);
        Assert.Same(wanted, menu.materialSlots[0].materialInfo); // the one owned sellable material
        VillageMenus.Select(village);
        VillageMenus.RightTrigger(village);
        // In selling mode the amount is shown against what is owned, and the trigger takes it to
        // all 30.
        Assert.Equal("30/30", menu.materialAmountText.text);
        VillageMenus.Select(village); // sells out: the material leaves the list
        // 50 gold plus 30 × 3 = 140.
        Assert.Equal(140, Save.LoadGoldAmount());
        Assert.Equal(0, Save.LoadMaterialAmount(2));
        Assert.Null(menu.materialSlots[0].materialInfo);

        // Back to buying.
        VillageMenus.RightTrigger(village);
        // The trigger with nothing selected switches back, and the purchasable material fills the
        // first slot again.
        Assert.Equal("Buy", menu.actionButtonText.text);
        Assert.Same(offered, menu.materialSlots[0].materialInfo);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TraderOffersEveryTierUpToTheSavedTraderLevel()
    {
        Begin();
        Save.SaveBuildingLevel(BuildingNames.TownSquare, 2);
        VillageMenus.MerchantVisits(MerchantType.Trader);
        Save.SaveTraderLevel(2); // as beating Maleagle does
        VillageScene village = VillageScene.Create();
        // Materials 4, 5 and 6 become tradeable offers that all share the same cost.
        MaterialInfo[] offers = { village.materials.materials[4], village.materials.materials[5], village.materials.materials[6] };
        foreach (MaterialInfo offer in offers)
        {
            offer.isTradeable = true;
            offer.materialsNeededForTrade = VillageMenus.Cost(village, 2, 1);
        }
        TownSquare square = VillageBranchScene.AddTownSquare(village);
        TraderMenu trader = (TraderMenu)square.traderSubMenu;
        // Each offer gets its own database, added in order, so the slots line up with tiers 1, 2
        // and 3.
        foreach (MaterialInfo offer in offers) trader.tradingMaterialDatabases.Add(VillageMenus.Database(offer));
        Enter(village);

        Assert.Same(offers[0], trader.materialSlots[0].materialInfo);
        Assert.Same(offers[1], trader.materialSlots[1].materialInfo);
        Assert.Null(trader.materialSlots[2].materialInfo); // the third tier needs trader level 3
        AssertNoScriptExceptions();
    }

    /// <summary>
    /// Builds a News asset whose name and localized key in the "Mail" table are both "News"
    /// followed by its id.
    /// </summary>
    static News News(int id)
    {
        var news = ScriptableObject.CreateInstance<News>();
        news.id = id;
        news.newsName = "News" + id;
        news.localizedNews = new LocalizedString("Mail", "News" + id);
        return news;
    }

    [Fact]
    public void MailboxKeepsItsNewMailMarkerWhileAnotherTabHasUnreadMail()
    {
        Begin();
        // Letter 15 is discovered but not read, so one news item and one letter start unread.
        Save.DiscoverLetter(15);
        VillageScene village = VillageScene.Create();
        MailSystemUIManager mail = village.ui.mailSystemUI;
        mail.newsDatabase.news.Add(News(0));
        var letter = ScriptableObject.CreateInstance<Letter>();
        letter.id = 15;
        letter.localizedLetter = new LocalizedString("Mail", "Letter15");
        letter.localizedSender = letter.localizedRecipient = new LocalizedString("Mail", "Villager");
        mail.letterDatabase.letters.Add(letter);
        Mailbox mailbox = village.AddMailbox();
        Enter(village);
        Assert.True(VillageBranchScene.Playing(mailbox.animator, "NewMail"));

        // Reading the only news leaves the letter unread: the marker stays.
        village.manager.SetSelectedBuilding(0);
        VillageMenus.Select(village);
        mail.TransitionFinished();
        EngineLoop.Step(1f / 60f);
        Assert.True(Save.IsNewsRead(0));
        Assert.True(VillageBranchScene.Playing(mailbox.animator, "NewMail"));

        // Reading the letter too clears it.
        VillageMenus.RightTrigger(village);
        Assert.True(Save.IsLetterRead(15));
        Assert.True(VillageBranchScene.Playing(mailbox.animator, "NoMail"));
        AssertNoScriptExceptions();
    }
}
