// Test helper for the village branch tests: the town square and pier with their merchant
// indicators, and a building's upgrade tutorials, on top of VillageScene / VillageMenus / VillageSystemsScene.
using UnityEngine;

public static class VillageBranchScene
{
    /// <summary>The town square with its merchant indicator and its merchant and trader menus.</summary>
    public static TownSquare AddTownSquare(VillageScene village)
    {
        TownSquare square = village.AddBuilding<TownSquare>(BuildingNames.TownSquare);
        GameObject indicator = StartingScreenScene.Child(square.gameObject, "MerchantIndicator", typeof(SpriteRenderer), typeof(MerchantIndicator));
        square.merchantIndicator = indicator.GetComponent<MerchantIndicator>();
        square.merchantIndicator.merchantSpriteRenderer = indicator.GetComponent<SpriteRenderer>();
        square.merchantSubMenu = VillageMenus.BuildMerchantMenu<MerchantMenu>(village, "MerchantMenu");
        square.traderSubMenu = VillageMenus.BuildTraderMenu<TraderMenu>(village, "TraderMenu");
        return square;
    }

    /// <summary>The pier with its ship indicator (no ship menus: a test adds the one it drives).</summary>
    public static VillagePier AddPier(VillageScene village)
    {
        VillagePier pier = village.AddBuilding<VillagePier>(BuildingNames.Pier);
        GameObject indicator = StartingScreenScene.Child(pier.gameObject, "ShipIndicator", typeof(Animator), typeof(ShipMerchantIndicator));
        pier.merchantIndicator = indicator.GetComponent<ShipMerchantIndicator>();
        pier.merchantIndicator.merchantAnimator = indicator.GetComponent<Animator>();
        return pier;
    }

    /// <summary>Whether the animator's current state is the named one.</summary>
    public static bool Playing(Animator animator, string state) => animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>Ends the scene's session and starts a new one on the same save (the next launch of the game).</summary>
    public static void Relaunch()
    {
        EngineLoop.Reset();
        StartingScreenScene.BuildPersistentManagers();
    }
}
