/*
 * Derives the town hall's stat buffs and its reroll and remove unlocks from its saved level.
 * LoadBuildingUnlocks walks levels 1 through the saved level and sums four values. It unlocks the
 * reroll system at level 7 and the remove system at level 8, then saves all four as stat buffs
 * after the loop.
 */
using UnityEngine;

public class TownHallLevelLogic : BuildingLevelLogic
{
    //On level 7 unlock reroll system and increase level list panel +1 Reroll capacity
    //On level 8 unlock remove system and increase level list panel +1 Remove capacity

    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        // This total is saved under StatName.ExperienceGain at the end.
        float increaseInGoldPercentage = 0;
        float magnetIncreasePercentage = 0;
        int rerollCount = 0;
        int removeCount = 0;

        // Example at level 10: 0.06 from levels 1, 3, 4, 5 and 6; magnet 0.10; two rerolls; one
        // remove. The switch has no default, so levels above 29 match no case and add nothing.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    increaseInGoldPercentage += 0.01f;
                    continue;
                case 2:
                    magnetIncreasePercentage += 0.05f;
                    continue;
                case 3:
                    increaseInGoldPercentage += 0.01f;
                    continue;
                case 4:
                    increaseInGoldPercentage += 0.01f;
                    continue;
                case 5:
                    increaseInGoldPercentage += 0.01f;
                    continue;
                case 6:
                    increaseInGoldPercentage += 0.02f;
                    continue;
                case 7:
                    // Unlocking also grants the first reroll, and the unlock call repeats on every
                    // load at level 7 or above.
                    SaveStateManager.instance.UnlockRerollSystem();
                    rerollCount++;
                    continue;
                case 8:
                    // Likewise the first remove comes with the unlock, which repeats on every load
                    // at level 8 or above.
                    SaveStateManager.instance.UnlockRemoveSystem();
                    removeCount++;
                    continue;
                case 9:
                    magnetIncreasePercentage += 0.05f;
                    continue;
                case 10:
                    rerollCount++;
                    continue;
                case 11:
                    increaseInGoldPercentage += 0.02f;
                    continue;
                case 12:
                    removeCount++;
                    continue;
                case 13:
                    increaseInGoldPercentage += 0.02f;
                    continue;
                case 14:
                    magnetIncreasePercentage += 0.05f;
                    continue;
                case 15:
                    rerollCount++;
                    continue;
                case 16:
                    removeCount++;
                    continue;
                case 17:
                    increaseInGoldPercentage += 0.02f;
                    continue;
                case 18:
                    increaseInGoldPercentage += 0.02f;
                    continue;
                case 19:
                    magnetIncreasePercentage += 0.05f;
                    continue;
                case 20:
                    rerollCount++;
                    continue;
                case 21:
                    removeCount++;
                    continue;
                case 22:
                    increaseInGoldPercentage += 0.02f;
                    continue;
                case 23:
                    magnetIncreasePercentage += 0.05f;
                    continue;
                case 24:
                    rerollCount++;
                    continue;
                case 25:
                    removeCount++;
                    continue;
                case 26:
                    magnetIncreasePercentage += 0.05f;
                    continue;
                case 27:
                    increaseInGoldPercentage += 0.02f;
                    continue;
                case 28:
                    rerollCount++;
                    continue;
                case 29:
                    removeCount++;
                    continue;
            }
        }

        // At level 29 or above the totals are 0.18, 0.30, 6 rerolls and 6 removes.
        SaveStateManager.instance.SetStatBuffInfo(StatName.ExperienceGain, increaseInGoldPercentage);
        SaveStateManager.instance.SetStatBuffInfo(StatName.MagnetRadius, magnetIncreasePercentage); 
        // The two counts are integers passed to the same setter as the fractional buffs.
        SaveStateManager.instance.SetStatBuffInfo(StatName.RerollCount, rerollCount);
        SaveStateManager.instance.SetStatBuffInfo(StatName.RemoveCount, removeCount);
    }
}
