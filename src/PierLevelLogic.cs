/*
 * Unlocks the pier's ship merchants and sets the ship merchant chance from the saved level. The
 * Fish Trader unlocks at level 1 and the Floating Restaurant at level 2, and the 0.2 chance rises
 * to 0.35 at level 3.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PierLevelLogic", menuName = "Village/PierLevelLogic")]
public class PierLevelLogic : BuildingLevelLogic
{
    // Level 1 -> Unlock Fish Trader (20% ship merchant chance)
    // Level 2 -> Unlock Floating Restaurant
    // Level 3 -> increase +15% more chance (35%)

    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        var currentBuildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        float merchantChance = 0.2f;

        for (int i = 1; i <= currentBuildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    SaveStateManager.instance.SaveUnlockedShipMerchant(ShipMerchantType.FishTrader, true);
                    // break leaves only the switch, so the loop still goes on to the next level.
                    break;
                case 2:
                    SaveStateManager.instance.SaveUnlockedShipMerchant(ShipMerchantType.FloatingRestaurant, true);
                    break;
                case 3:
                    merchantChance += 0.15f;
                    break;
                default:
                    continue;
            }
        }

        // Saved even at level 0, giving the 0.2 base.
        SaveStateManager.instance.SaveShipMerchantChance(merchantChance, true);
    }
}
