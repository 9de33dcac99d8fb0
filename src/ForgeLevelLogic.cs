/*
 * Computes the forge's weapon damage bonus and smithing system progress from its saved level.
 * LoadBuildingUnlocks walks levels 1 through the saved level and sums the damage increments. Along
 * the way it fires discoveries at levels 15 and 20 and marks smithing level 2 at level 24, then
 * saves the damage bonus after the loop.
 */
using UnityEngine;

public class ForgeLevelLogic : BuildingLevelLogic
{
    //Unlock smithing system on level 20 and upgrade it to level 2 on level 24

    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        float damageIncrease = 0;
        // 0 here means there is no level to save; only level 24 or above changes it.
        int smithingSystemLevel = 0;

        // Example at level 14: 0.1 + 4×0.05 + 0.1 + 7×0.05 + 0.1 = 0.85. At level 28 or above the
        // sum reaches 2.0, give or take float rounding. Levels 15, 20 and 24 add no damage.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    damageIncrease += 0.1f;
                    continue;
                case 2:
                    damageIncrease += 0.05f;
                    continue;
                case 3:
                    damageIncrease += 0.05f;
                    continue;
                case 4:
                    damageIncrease += 0.05f;
                    continue;
                case 5:
                    damageIncrease += 0.05f;
                    continue;
                case 6:
                    damageIncrease += 0.1f;
                    continue;
                case 7:
                    damageIncrease += 0.05f;
                    continue;
                case 8:
                    damageIncrease += 0.05f;
                    continue;
                case 9:
                    damageIncrease += 0.05f;
                    continue;
                case 10:
                    damageIncrease += 0.05f;
                    continue;
                case 11:
                    damageIncrease += 0.05f;
                    continue;
                case 12:
                    damageIncrease += 0.05f;
                    continue;
                case 13:
                    damageIncrease += 0.05f;
                    continue;
                case 14:
                    damageIncrease += 0.1f;
                    continue;
                case 15:
                    SaveStateManager.instance.DiscoverLetter(16); 
                    continue; 
                case 16:
                    damageIncrease += 0.05f;
                    continue;
                case 17:
                    damageIncrease += 0.1f;
                    continue;
                case 18:
                    damageIncrease += 0.1f;
                    continue;
                case 19:
                    damageIncrease += 0.1f;
                    continue;
                case 20:
                    // The unlock and the letter run again on every call made at level 20 or above.
                    SaveStateManager.instance.UnlockSmithingSystem();
                    SaveStateManager.instance.DiscoverLetter(20);
                    continue;
                case 21:
                    damageIncrease += 0.1f;
                    continue;
                case 22:
                    damageIncrease += 0.1f;
                    continue;
                case 23:
                    damageIncrease += 0.1f;
                    continue;
                case 24:
                    smithingSystemLevel = 2;
                    continue;
                case 25:
                    damageIncrease += 0.1f;
                    continue;
                case 26:
                    damageIncrease += 0.1f;
                    continue;
                case 27:
                    damageIncrease += 0.1f;
                    continue;
                case 28:
                    damageIncrease += 0.2f;
                    continue;
                default:
                    continue;
            }
        }

        // Saved on every call, so a level-0 forge still writes a 0 buff.
        SaveStateManager.instance.SetStatBuffInfo(StatName.WeaponDamage, damageIncrease);

        // Below level 24 the smithing level is not written here at all, so whatever the save state
        // already holds stays in place.
        if (smithingSystemLevel > 0)
        {
            SaveStateManager.instance.SetSmithingSystemLevel(smithingSystemLevel, true);
        }
    }
}
