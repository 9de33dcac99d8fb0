/*
 * Rebuilds the fishing system's settings and a material drop chance bonus from the fisherman hut's
 * saved level. LoadBuildingUnlocks starts each value at its base and walks levels 1 through the
 * saved level, adding each level's increment. It then saves the seven results after the loop.
 * Totals are recomputed from scratch on each call, so the same saved level yields the same values.
 */
using UnityEngine;

public class FishermanHutLevelLogic : BuildingLevelLogic
{
    //Level 3 discover the fishing system

    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);
        // Starts at 0 and is saved as a MaterialDropChance stat buff, separate from the fishing
        // settings.
        float materialDropChanceIncrease = 0;

        int amountOfUnlockedFishingAreas = 1;
        int amountOfUnlockedFishingSlots = 1;

        int fishingTimePerRun = 20;

        int maxFishingSessionCoinReward = 500;

        float bigFishChance = 0.25f;
        float giantFishChance = 0.1f;

        // Example at level 10: drop 0.04, 3 areas, 1 slot, time per run 40, max reward 1000, big
        // 0.30, giant 0.1. A level of 0 or less skips the loop and saves the base values.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    // The letter discovery runs again on every call at level 1 or above.
                    SaveStateManager.instance.DiscoverLetter(13);
                    continue;
                case 2:
                    materialDropChanceIncrease += 0.02f;
                    continue;
                case 3:
                    // These reassignments match the declared bases, and levels 1 and 2 leave those
                    // values untouched, so the outcome is unchanged and later cases add on top.
                    SaveStateManager.instance.UnlockFishingSystem();
                    amountOfUnlockedFishingAreas = 1;
                    amountOfUnlockedFishingSlots = 1;
                    fishingTimePerRun = 20;
                    maxFishingSessionCoinReward = 500;
                    bigFishChance = 0.25f;
                    giantFishChance = 0.1f;
                    SaveStateManager.instance.DiscoverLetter(14);
                    continue;
                case 4:
                    // Areas rise by one here and again at levels 10 and 45, reaching 4.
                    amountOfUnlockedFishingAreas++;
                    continue;
                case 5:
                    // Time per run is summed, never replaced; its steps grow from 10 here to 50 at
                    // the highest levels.
                    fishingTimePerRun += 10;
                    continue;
                case 6:
                    bigFishChance += 0.05f;
                    continue;
                case 7:
                    materialDropChanceIncrease += 0.02f;
                    continue;
                case 8:
                    fishingTimePerRun += 10;
                    continue;
                case 9:
                    maxFishingSessionCoinReward += 500;
                    continue;
                case 10:
                    amountOfUnlockedFishingAreas++;
                    continue;
                case 11:
                    materialDropChanceIncrease += 0.02f;
                    continue;
                case 12:
                    fishingTimePerRun += 10;
                    continue;
                case 13:
                    // Slots reach 2 here and 3 at level 31.
                    amountOfUnlockedFishingSlots++;
                    continue;
                case 14:
                    giantFishChance += 0.05f;
                    continue;
                case 15:
                    maxFishingSessionCoinReward += 500;
                    continue;
                case 16:
                    fishingTimePerRun += 20;
                    continue;
                case 17:
                    maxFishingSessionCoinReward += 500;
                    continue;
                case 18:
                    fishingTimePerRun += 30;
                    continue;
                case 19:
                    bigFishChance += 0.05f;
                    continue;
                case 20:
                    fishingTimePerRun += 30;
                    continue;
                case 21:
                    materialDropChanceIncrease += 0.02f;
                    continue;
                case 22:
                    giantFishChance += 0.05f;
                    continue;
                case 23:
                    maxFishingSessionCoinReward += 500;
                    continue;
                case 24:
                    bigFishChance += 0.05f;
                    continue;
                case 25:
                    fishingTimePerRun += 30;
                    continue;
                case 26:
                    maxFishingSessionCoinReward += 500;
                    continue;
                case 27:
                    bigFishChance += 0.05f;
                    continue;
                case 28:
                    giantFishChance += 0.05f;
                    continue;
                case 29:
                    fishingTimePerRun += 40;
                    continue;
                case 30:
                    materialDropChanceIncrease += 0.02f;
                    continue;
                case 31:
                    amountOfUnlockedFishingSlots++;
                    continue;
                case 32:
                    fishingTimePerRun += 40;
                    continue;
                case 33:
                    maxFishingSessionCoinReward += 500;
                    continue;
                case 34:
                    fishingTimePerRun += 40;
                    continue;
                case 35:
                    bigFishChance += 0.05f;
                    continue;
                case 36:
                    giantFishChance += 0.05f;
                    continue;
                case 37:
                    maxFishingSessionCoinReward += 500;
                    continue;
                case 38:
                    fishingTimePerRun += 40;
                    continue;
                case 39:
                    fishingTimePerRun += 40;
                    continue;
                case 40:
                    materialDropChanceIncrease += 0.02f;
                    continue;
                case 41:
                    bigFishChance += 0.05f;
                    continue;
                case 42:
                    materialDropChanceIncrease += 0.02f;
                    continue;
                case 43:
                    fishingTimePerRun += 40;
                    continue;
                case 44:
                    // The max reward step grows from 500 to 1000 here and at level 47.
                    maxFishingSessionCoinReward += 1000;
                    continue;
                case 45:
                    amountOfUnlockedFishingAreas++;
                    continue;
                case 46:
                    fishingTimePerRun += 50;
                    continue;
                case 47:
                    maxFishingSessionCoinReward += 1000;
                    continue;
                case 48:
                    fishingTimePerRun += 50;
                    continue;
                case 49:
                    materialDropChanceIncrease += 0.04f;
                    continue;
                // Levels above 49 add nothing, so from 49 on the totals are: drop 0.18, 4 areas, 3
                // slots, time per run 500, max reward 6000, big 0.55, giant 0.30.
                default:
                    continue;
            }
        }

        // Saving happens only after the loop, so each setter gets the full accumulated value for
        // the level.
        SaveStateManager.instance.SetStatBuffInfo(StatName.MaterialDropChance, materialDropChanceIncrease);
        SaveStateManager.instance.SetFishingSystemAmountPerRun(fishingTimePerRun, true);
        SaveStateManager.instance.SetFishingSystemMaxAmount(maxFishingSessionCoinReward, true);
        SaveStateManager.instance.SetAmountOfUnlockedFishingAreas(amountOfUnlockedFishingAreas, true);
        SaveStateManager.instance.SaveFishingSystemSlotsUnlocked(amountOfUnlockedFishingSlots, true);
        SaveStateManager.instance.SetFishingSystemBigFishChance(bigFishChance, true);
        SaveStateManager.instance.SetFishingSystemGiantFishChance(giantFishChance, true);
    }
}
