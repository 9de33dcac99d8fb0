using System.Linq;
using UnityEngine;
using Xunit;
using static VillageSystemsScene;

// The village systems with the shipped databases (src/Resources FoodSystem, BlessingSystem, ElixirSystem): what the
// village makes from them is what a later run loads by saved ID.
public class SystemDatabasesTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    [Fact]
    public void CookedCarvedAndConcoctedEntriesChosenInTheVillageAreAppliedByARunAfterARestart()
    {
        StartingScreenScene.BuildPersistentManagers();
        foreach (TutorialTypes t in System.Enum.GetValues(typeof(TutorialTypes))) Save.SetTutorialStatus(t, true);
        Save.SaveBuildingLevel(BuildingNames.Restaurant, 14);       // recipes 0-10, two plates
        Save.SaveBuildingLevel(BuildingNames.SculptorsGallery, 25); // statues 0-3 and 10-13, three displays
        Save.SaveBuildingLevel(BuildingNames.Laboratory, 2);        // elixirs 0-2, one shelf
        Save.SaveMaterialInfo(0, 6);   // two even recipes (3 each); none of material 1 for the odd ones
        Save.SaveMaterialInfo(2, 4);   // one even statue
        Save.SaveMaterialInfo(3, 5);   // one odd statue (1) and two elixirs (2 each)
        VillageScene village = VillageScene.Create();
        VillageMenus.AddTooltips(village);
        Restaurant restaurant = village.AddBuilding<Restaurant>(BuildingNames.Restaurant);
        FoodSystemMenu food = restaurant.foodSystemSubMenu = FoodMenu(village);
        SculptorGallery gallery = village.AddBuilding<SculptorGallery>(BuildingNames.SculptorsGallery);
        gallery.blessingSystemSubMenu = BlessingMenu(village);
        Laboratory lab = village.AddBuilding<Laboratory>(BuildingNames.Laboratory);
        lab.selectorBox = lab.gameObject.AddComponent<BoxCollider2D>();
        lab.elixirSystemSubMenu = VillageMenus.BuildElixirMenu(village);
        Open(village);

        // Kitchen: recipes 0 (AppleconeTart) and 6 (BloodlustWelington) cooked and plated; recipe 1 costs too much.
        OpenSubMenu(village, 0);
        RightTrigger(village);
        Select(village);
        food.SelectKitchenSlot(6);
        RightTrigger(village);
        Select(village);
        food.SelectKitchenSlot(1);
        RightTrigger(village);
        Assert.Equal("NoMaterialsToCook", Notice(village));
        Assert.False(Save.IsRecipeUnlocked(1));
        Back(village);
        Assert.Equal(new[] { 0, 6 }, Save.LoadSelectedFoodRecipes().Take(2));
        Assert.Equal(0, Save.LoadMaterialAmount(0));

        // Gallery: statues 0 (AllureOfCommerce) and 1 (Angler) carved and displayed; statue 2 costs too much.
        OpenSubMenu(village, 1);
        RightTrigger(village);
        Select(village);
        gallery.blessingSystemSubMenu.SelectGallerySlot(1);
        RightTrigger(village);
        Select(village);
        gallery.blessingSystemSubMenu.SelectGallerySlot(2);
        RightTrigger(village);
        Assert.Equal("NoMaterialsToSculpt", Notice(village));
        Assert.False(Save.IsStatueUnlocked(2));
        Back(village);
        Assert.Equal(new[] { 0, 1, -1 }, Save.LoadSelectedBlessingStatues());

        // Laboratory: elixirs 0 and 1 concocted, elixir 0 on the one shelf; elixir 2 costs too much.
        VillageMenus.OpenSubMenu(village, 2);
        RightTrigger(village);
        Select(village);
        lab.elixirSystemSubMenu.SelectElixirMenuSlot(1);
        RightTrigger(village);
        Assert.True(Save.IsElixirUnlocked(0) && Save.IsElixirUnlocked(1));
        lab.elixirSystemSubMenu.SelectElixirMenuSlot(2);
        RightTrigger(village);
        Assert.Equal("NoMaterialsToConcoct", Notice(village));
        Assert.False(Save.IsElixirUnlocked(2));
        Back(village);
        Assert.Equal(0, Save.LoadSelectedElixirs()[0]);
        AssertNoScriptExceptions();

        // Merchants at a run's end: the commerce statue's increase tops the saved chance up to a sure visit.
        Save.SaveUnlockedMerchant(MerchantType.Merchant);
        Save.SaveMerchantChance(1f - StageSystemsScene.Statue<AllureOfCommerceBlessingStatue>().merchantsChanceIncrease);
        Save.SaveUnlockedShipMerchant(ShipMerchantType.FishTrader);

        // The next launch: a run loads the plates, displays and shelf from the save.
        EngineLoop.Reset();
        StageScene stage = StageSystemsScene.EnterStage(waveEnemies: 1);
        stage.waves.enabled = false;
        Assert.Equal(new[] { typeof(AppleconeTart), typeof(BloodlustWelington) },
            FoodSystemManager.instance.currentFoodRecipes.Select(r => r.GetType()));
        Assert.Equal(new[] { typeof(AllureOfCommerceBlessingStatue), typeof(AnglerBlessingStatue) },
            BlessingSystemManager.instance.currentStatues.Select(s => s.GetType()));
        Assert.Equal(0, Assert.Single(ElixirSystemManager.instance.currentElixirs).elixirID);

        // Their effects: the weapon bleeds enemies, the elixir's skills join the level-up pool, the tart heals ...
        Assert.Equal("Bleeding", Assert.Single(stage.Player.GetCurrentWeapon().afterDamageStatusEffects).effectName);
        var pool = stage.Player.GetComponent<CharacterSkillManager>().characterSkills;
        Assert.Contains(pool, s => s is AzureClaws);
        Assert.Contains(pool, s => s is BearFrenzy);
        Assert.Contains(pool, s => s is BeehiveThrow);
        int health = stage.Player.GetCurrentHealth();
        stage.Player.DoDamageToCharacter(1, stage.Player.transform.position + Vector3.left);
        Assert.Equal(health - 1, stage.Player.GetCurrentHealth());
        Frames(40, 0.31f);
        Assert.Equal(health, stage.Player.GetCurrentHealth());

        // ... and when a run is lost after half a minute, the commerce statue brings the merchant and the angler
        // statue raises the fish trader's weight among the ship merchants.
        var merchant = ScriptableObject.CreateInstance<MerchantInfo>();
        merchant.merchantType = MerchantType.Merchant;
        merchant.encounterChance = 1f;
        GameplayManager.instance.merchantsInfo.Add(merchant);
        var fishTrader = ScriptableObject.CreateInstance<ShipMerchantInfo>();
        fishTrader.merchantType = ShipMerchantType.FishTrader;
        fishTrader.encounterChance = 1f;
        GameplayManager.instance.shipMerchantsInfo.Add(fishTrader);
        Frames(60, 0.31f);
        stage.Player.DoDamageToCharacter(999, stage.Player.transform.position + Vector3.left);
        Frames(80);
        Assert.True(stage.manager.IsCharacterDead());
        Assert.True(GameplayManager.instance.IsMerchantVisiting());
        Assert.Equal(1f + StageSystemsScene.Statue<AnglerBlessingStatue>().fishTraderChanceIncrease, fishTrader.encounterChance, 4);
        AssertNoScriptExceptions();
    }
}
