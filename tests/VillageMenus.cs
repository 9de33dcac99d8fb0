// Test helper for the Village sub-menu jobs (57-64): builds the sub-menus the scene holds (bank, merchant,
// trader, fish trader, floating restaurant, laboratory) on top of VillageScene, with the fields their code
// reads, and drives a building's sub-menu through the player's input as VillageManager routes it.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

/// <summary>
/// Each builder wires a sub-menu's UI fields to fresh child objects and returns it, for a test to
/// assign to a building's sub-menu field. The input helpers call VillageManager's handlers directly
/// with a Performed context, so each call acts as one finished press with no device behind it.
/// </summary>
public static class VillageMenus
{
    static GameObject Child(GameObject parent, string name, params System.Type[] types) => StartingScreenScene.Child(parent, name, types);
    static TextMeshProUGUI Text(GameObject parent, string name) => VillageScene.Text(parent, name);
    /// <summary>
    /// Img makes a new child holding an Image and returns that Image, so every image field gets its
    /// own object.
    /// </summary>
    static Image Img(GameObject parent, string name) => Child(parent, name, typeof(Image)).GetComponent<Image>();

    /// <summary>The material and elixir-skill tooltips of the village UI (the merchant menus show them).</summary>
    public static void AddTooltips(VillageScene v)
    {
        // Both tooltips are MaterialTooltip components built the same way; only the object names
        // differ.
        v.ui.materialTooltip = Tooltip(v.ui.gameObject, "MaterialTooltip");
        v.ui.elixirSkillsTooltip = Tooltip(v.ui.gameObject, "ElixirSkillsTooltip");
    }

    static MaterialTooltip Tooltip(GameObject parent, string name)
    {
        // The RectTransform is added with the tooltip so tooltipTransform below has a rect to
        // position.
        GameObject go = Child(parent, name, typeof(RectTransform), typeof(MaterialTooltip));
        var tooltip = go.GetComponent<MaterialTooltip>();
        tooltip.materialName = Text(go, "Name");
        tooltip.materialDescription = Text(go, "Description");
        tooltip.tooltipTransform = go.GetComponent<RectTransform>();
        return tooltip;
    }

    /// <summary>Opens building i's upgrade panel (Select) and hands the input to its sub-menu (SwapContext).</summary>
    public static void OpenSubMenu(VillageScene v, int buildingIndex)
    {
        // The building is selected first so the Select that follows acts on this building;
        // SwapContext then moves the input from the upgrade panel to its sub-menu. Swapping before
        // Select would act on a panel that is not open yet.
        v.manager.SetSelectedBuilding(buildingIndex);
        v.manager.OnSelectUI(VillageScene.Performed());
        v.manager.OnSwapContext(VillageScene.Performed());
    }

    /// <summary>
    /// Each wrapper sends one performed press; Right repeats the move times times, and a times of
    /// zero or less moves nothing.
    /// </summary>
    public static void Select(VillageScene v) => v.manager.OnSelectUI(VillageScene.Performed());
    public static void Back(VillageScene v) => v.manager.OnGoBack(VillageScene.Performed());
    public static void RightTrigger(VillageScene v) => v.manager.OnRightTriggerPressed(VillageScene.Performed());
    public static void Right(VillageScene v, int times = 1) { for (int i = 0; i < times; i++) v.manager.MoveSelectorRight(); }

    public static FinancingSystemMenu BuildBankMenu(VillageScene v)
    {
        // AddSubMenu returns an inactive object with the base BuildingSubMenu fields already set;
        // only the bank's own fields are wired here.
        FinancingSystemMenu menu = v.AddSubMenu<FinancingSystemMenu>("FinancingMenu");
        GameObject go = menu.gameObject;
        menu.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        menu.maxAmountText = Text(go, "MaxAmount");
        menu.amountPerRunText = Text(go, "AmountPerRun");
        menu.amountToInvestText = Text(go, "AmountToInvest");
        menu.investedAmountText = Text(go, "InvestedAmount");
        menu.maxInvestAmountText = Text(go, "MaxInvestAmount");
        menu.maxInvestmentAmountText = Text(go, "MaxInvestmentAmount");
        menu.actionButtonText = Text(go, "ActionButton");
        menu.investingAmountButtons = Child(go, "InvestingAmountButtons");
        menu.perRunLocalizedString = new LocalizedString("Village", "PerRun");
        menu.collectLocalizedString = new LocalizedString("Village", "Collect");
        menu.investLocalizedString = new LocalizedString("Village", "Invest");
        return menu;
    }

    /// <summary>
    /// Ten slots, each with its own frame, material image and price text; the merchant and trader
    /// builders both use this list.
    /// </summary>
    static List<MerchantMaterialSlot> MerchantSlots(GameObject parent)
    {
        var slots = new List<MerchantMaterialSlot>();
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Child(parent, "Slot" + i, typeof(MerchantMaterialSlot));
            var slot = go.GetComponent<MerchantMaterialSlot>();
            slot.slotImage = Img(go, "Slot");
            slot.materialImage = Img(go, "Material");
            slot.materialPriceText = Text(go, "Price");
            slots.Add(slot);
        }
        return slots;
    }

    /// <summary>A merchant menu (MerchantMenu or FloatingRestaurantMenu) selling from the scene's material database.</summary>
    public static T BuildMerchantMenu<T>(VillageScene v, string name) where T : MerchantMenu
    {
        T menu = v.AddSubMenu<T>(name);
        GameObject go = menu.gameObject;
        // Every call builds a new slot list, so two merchant menus never share slot objects.
        menu.materialSlots = MerchantSlots(go);
        // The menu sells from the scene's own database, whose materialIDs equal their indices, so
        // a material's ID also picks its entry.
        menu.materialDatabase = v.materials;
        menu.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        menu.materialAmountText = Text(go, "MaterialAmount");
        menu.turnPageLeftButton = Child(go, "TurnPageLeft");
        menu.turnPageRightButton = Child(go, "TurnPageRight");
        menu.pageNumberText = Text(go, "PageNumber");
        menu.selectedMaterialImage = Img(go, "SelectedMaterial");
        menu.purchaseCostText = Text(go, "PurchaseCost");
        menu.actionButtonText = Text(go, "ActionButton");
        menu.notEnoughGold = new LocalizedString("Village", "NotEnoughGold");
        menu.buyActionString = new LocalizedString("Village", "Buy");
        menu.sellActionString = new LocalizedString("Village", "Sell");
        menu.quantityGamepadControllers = Child(go, "QuantityControllers");
        menu.turnPageLeftGamepadController = Child(go, "TurnPageLeftController");
        menu.turnPageRightGamepadController = Child(go, "TurnPageRightController");
        menu.toggleSellGamepadController = Child(go, "ToggleSellController");
        menu.toggleBuyGamepadController = Child(go, "ToggleBuyController");
        return menu;
    }

    /// <summary>A trader menu (TraderMenu or FishTraderMenu) whose offers come from the given databases (one per trader level).</summary>
    public static T BuildTraderMenu<T>(VillageScene v, string name, params MaterialDatabase[] databases) where T : TraderMenu
    {
        T menu = v.AddSubMenu<T>(name);
        GameObject go = menu.gameObject;
        // Databases are appended in the order passed, so the first argument becomes the first
        // entry of tradingMaterialDatabases.
        menu.tradingMaterialDatabases.AddRange(databases);
        menu.materialSlots = MerchantSlots(go);
        menu.pageNumberText = Text(go, "PageNumber");
        menu.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        menu.turnPageLeftButton = Child(go, "TurnPageLeft");
        menu.turnPageRightButton = Child(go, "TurnPageRight");
        menu.selectedMaterialImage = Img(go, "SelectedMaterial");
        menu.materialAmountText = Text(go, "MaterialAmount");
        // Four holders show the materials the selected offer asks in exchange, built like the
        // upgrade panel's four material holders.
        for (int i = 0; i < 4; i++)
        {
            GameObject holder = Child(go, "ItemToTrade" + i, typeof(BuildingUpgradeMaterialHolder));
            var h = holder.GetComponent<BuildingUpgradeMaterialHolder>();
            h.materialImage = Img(holder, "Image");
            h.amountText = Text(holder, "Amount");
            menu.itemsToTradeMaterialHolders.Add(h);
        }
        menu.quantityGamepadControllers = Child(go, "QuantityControllers");
        menu.turnPageLeftGamepadController = Child(go, "TurnPageLeftController");
        menu.turnPageRightGamepadController = Child(go, "TurnPageRightController");
        menu.notEnoughMaterials = new LocalizedString("Village", "NotEnoughMaterials");
        return menu;
    }

    /// <summary>A database of the given materials (trader offers).</summary>
    public static MaterialDatabase Database(params MaterialInfo[] materials)
    {
        // A new asset on each call; the MaterialInfo objects are added as the same instances, so
        // offers taken from v.materials match the inventory's entries.
        var db = ScriptableObject.CreateInstance<MaterialDatabase>();
        db.materials.AddRange(materials);
        return db;
    }

    /// <summary>
    /// Builds a one-entry cost list by indexing v.materials directly, which works because Create
    /// gives each material its index as ID. Cost(v, 3, 2) yields material 3, amount 2; an ID at or
    /// past the material count throws ArgumentOutOfRangeException.
    /// </summary>
    public static List<CollectedMaterialInfo> Cost(VillageScene v, int materialID, int amount) =>
        new List<CollectedMaterialInfo> { new CollectedMaterialInfo { materialInfo = v.materials.materials[materialID], amount = amount } };

    /// <summary>The laboratory's elixir menu: 10 grid slots, 3 equip slots, the brew panel, and the shipped elixir
    /// database ElixirSystemManager loads.</summary>
    public static ElixirSystemMenu BuildElixirMenu(VillageScene v)
    {
        ElixirSystemMenu menu = v.AddSubMenu<ElixirSystemMenu>("ElixirMenu");
        GameObject go = menu.gameObject;
        // The elixir data comes from the game's Resources asset, not from the test, so costs
        // follow that asset: in VillageLabTests elixir 0 takes 2 of material 3, leaving 3 of the 5
        // saved after one concoction.
        menu.elixirDatabase = Resources.Load<ElixirDatabase>("ElixirSystem/ElixirDatabase");
        menu.soundEffectsManager = go.AddComponent<SoundEffectsManager>();
        // Ten grid slots, each with a Locked child object next to its images.
        for (int i = 0; i < 10; i++)
        {
            GameObject slot = Child(go, "ElixirMenuSlot" + i, typeof(ElixirMenuSlot));
            var s = slot.GetComponent<ElixirMenuSlot>();
            s.slotImage = Img(slot, "Slot");
            s.elixirImage = Img(slot, "Elixir");
            s.lockedSprite = Child(slot, "Locked");
            menu.elixirMenuSlots.Add(s);
        }
        // Three equip slots; VillageLabTests equips into index 0, the one its save leaves
        // unlocked.
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Child(go, "ElixirSlot" + i, typeof(ElixirSystemSlot));
            var s = slot.GetComponent<ElixirSystemSlot>();
            s.slotImage = Img(slot, "Slot");
            s.elixirImage = Img(slot, "Elixir");
            s.selectedArrow = Child(slot, "Arrow");
            menu.elixirSlots.Add(s);
        }
        // The brew panel gets its own Animator for NewElixirMenu.animator; as a child of the menu
        // object it is only active in the hierarchy while the menu is.
        GameObject brew = Child(go, "NewElixirMenu", typeof(Animator), typeof(NewElixirMenu));
        NewElixirMenu newMenu = menu.newElixirMenu = brew.GetComponent<NewElixirMenu>();
        newMenu.animator = brew.GetComponent<Animator>();
        newMenu.elixirName = Text(brew, "Name");
        newMenu.alreadyCreatedElixirName = Text(brew, "AlreadyCreatedName");
        newMenu.elixirSkillsHolder = Child(brew, "SkillsHolder");
        newMenu.alreadyCreatedElixirSkillsHolder = Child(brew, "AlreadyCreatedSkillsHolder");
        newMenu.concoctButton = Child(brew, "ConcoctButton");
        // Four cost holders on the brew panel, built like the upgrade panel's material holders.
        for (int i = 0; i < 4; i++)
        {
            GameObject holder = Child(brew, "Material" + i, typeof(BuildingUpgradeMaterialHolder));
            var h = holder.GetComponent<BuildingUpgradeMaterialHolder>();
            h.materialImage = Img(holder, "Image");
            h.amountText = Text(holder, "Amount");
            newMenu.upgradeMaterialHolders.Add(h);
        }
        menu.pageNumberText = Text(go, "PageNumber");
        menu.turnPageLeftButton = Child(go, "TurnPageLeft");
        menu.turnPageRightButton = Child(go, "TurnPageRight");
        menu.selectedElixirName = Text(go, "SelectedElixirName");
        menu.elixirSkillsHolder = Child(go, "ElixirSkillsHolder");
        menu.confirmButtonText = Text(go, "ConfirmButton");
        menu.turnPageLeftGamepadController = Child(go, "TurnPageLeftController");
        menu.turnPageRightGamepadController = Child(go, "TurnPageRightController");
        // Notifications use Village-table keys; VillageLabTests reads the key BrewFirst back from
        // the notification text after selecting a locked elixir.
        menu.noMaterialsToConcoctNotification = new LocalizedString("Village", "NoMaterialsToConcoct");
        menu.noAvailableSlotsNotification = new LocalizedString("Village", "NoAvailableSlots");
        menu.elixirAlreadySelectedNotification = new LocalizedString("Village", "ElixirAlreadySelected");
        menu.brewFirstNotification = new LocalizedString("Village", "BrewFirst");
        menu.selectLocalizedString = new LocalizedString("Village", "Select");
        menu.removeLocalizedString = new LocalizedString("Village", "Remove");
        return menu;
    }

    /// <summary>Makes a merchant of the given kind visit at the end of a run: GameplayManager holds the three
    /// merchant assets (weight 1 each, as saved by default), only this kind is unlocked, it visits for sure
    /// (chance 1), and GameplayManager rolls the visit as StageManager does when a run ends.</summary>
    public static void MerchantVisits(MerchantType type)
    {
        GameplayManager gm = GameplayManager.instance;
        // Clearing first drops any merchant assets already held, so repeated calls still leave one
        // entry per kind.
        gm.merchantsInfo.Clear();
        // All three kinds get chance 1, so their assets do not tell them apart; the unlock saved
        // below is what singles out the given type.
        foreach (MerchantType t in new[] { MerchantType.Merchant, MerchantType.Trader, MerchantType.Dealer })
        {
            var info = ScriptableObject.CreateInstance<MerchantInfo>();
            info.merchantType = t;
            info.encounterChance = 1f;
            gm.merchantsInfo.Add(info);
        }
        // Unlock and merchant chance are saved before the roll, since CheckMerchantChance runs
        // last and sees the state as it stands then.
        SaveStateManager.instance.SaveUnlockedMerchant(type);
        SaveStateManager.instance.SaveMerchantChance(1f);
        // The roll runs here at once rather than waiting for a run to end.
        gm.CheckMerchantChance();
    }

    /// <summary>The same for a ship merchant at the pier.</summary>
    public static void ShipMerchantVisits(ShipMerchantType type)
    {
        GameplayManager gm = GameplayManager.instance;
        // Same pattern as MerchantVisits with the two ship merchant kinds: clear, register both at
        // chance 1, save the unlock and chance, then roll.
        gm.shipMerchantsInfo.Clear();
        foreach (ShipMerchantType t in new[] { ShipMerchantType.FloatingRestaurant, ShipMerchantType.FishTrader })
        {
            var info = ScriptableObject.CreateInstance<ShipMerchantInfo>();
            info.merchantType = t;
            info.encounterChance = 1f;
            gm.shipMerchantsInfo.Add(info);
        }
        SaveStateManager.instance.SaveUnlockedShipMerchant(type);
        SaveStateManager.instance.SaveShipMerchantChance(1f);
        // Called last so the roll sees the saved unlock and chance of 1.
        gm.CheckShipMerchantChance();
    }
}
