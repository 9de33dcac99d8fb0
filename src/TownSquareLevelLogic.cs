/*
 * Unlocks the town square's merchants and sets the merchant chance from the saved level. The
 * Merchant unlocks at level 1 and the Trader at level 2, and the 0.2 chance rises by 0.15 at
 * levels 3 and 4, reaching 0.5.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TownSquareLevelLogic", menuName = "Village/TownSquareLevelLogic")]
public class TownSquareLevelLogic : BuildingLevelLogic
{
    // Level 1 -> Unlock Merchant (20% merchant chance)
    // Level 2 -> Unlock Trader
    // Level 3 -> increase +15% more chance (35%)
    // Level 4 -> increase +15% more chance (50%)

    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        var currentBuildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        float merchantChance = 0.2f;

        // break exits only the switch, so every level up to the saved one is still visited; a
        // level of 0 or less skips the loop and saves the 0.2 base.
        for (int i = 1; i <= currentBuildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    SaveStateManager.instance.SaveUnlockedMerchant(MerchantType.Merchant, true);
                    break;
                case 2:
                    SaveStateManager.instance.SaveUnlockedMerchant(MerchantType.Trader, true);
                    break;
                case 3:
                    merchantChance += 0.15f;
                    break;
                case 4:
                    merchantChance += 0.15f;
                    break;
                default:
                    continue;
            }
        }

        SaveStateManager.instance.SaveMerchantChance(merchantChance, true);
    }
}
