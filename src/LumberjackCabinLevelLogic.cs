/*
 * Rebuilds the woodcutting system's settings and a critical chance bonus from the lumberjack
 * cabin's saved level. LoadBuildingUnlocks starts each value at its base and walks levels 1
 * through the saved level, adding each level's increment. It then writes the results to
 * SaveStateManager after the loop.
 */
using UnityEngine;

public class LumberjackCabinLevelLogic : BuildingLevelLogic
{
    //Level 1 -> discover secret 1 (that wood exist at another dimension)
    //Level 3 -> discover wood cutting system 
    //Level 2 -> increase chance of finding relics by 3% base chance
    //Level 6 -> increase chance of finding relics by 2% base chance
    //Level 25 -> increase chance of finding relics by 2% base chance
    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);
        // Summed from levels 2, 6 and 25 to at most 0.07, and saved under StatName.CriticalChance.
        float criticalChance = 0;

        int amountOfUnlockedWoodSlots = 1;
        int amountOfUnlockedWoodcuttingSlots = 1;

        int woodIncomePerTimberjackSession = 20;

        int maximumAmountOfWood = 500;

        float extraMaterialChancePerTree = 0.25f;

        // Example at level 12: income 20+10+10+20+30 = 90, max wood 1000, extra chance 0.30, 2
        // wood slots, 2 woodcutting slots, critical 0.05. Levels above 25 reach the default and
        // add nothing.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    SaveStateManager.instance.DiscoverLetter(6);
                    // A letter and a secret are discovered again on every call at level 1 or
                    // above.
                    SaveStateManager.instance.DiscoverSecret(1);
                    continue;
                case 2:
                    criticalChance += 0.03f;
                    continue;
                case 3:
                    SaveStateManager.instance.UnlockWoodcuttingSystem();
                    // These reassignments equal the declared bases, and nothing before level 3
                    // changes those values, so they don't alter the totals.
                    amountOfUnlockedWoodSlots = 1;
                    amountOfUnlockedWoodcuttingSlots = 1;
                    woodIncomePerTimberjackSession = 20;
                    maximumAmountOfWood = 500;
                    extraMaterialChancePerTree = 0.25f;
                    SaveStateManager.instance.DiscoverLetter(12);
                    continue;
                case 4:
                    woodIncomePerTimberjackSession += 10;
                    continue;
                case 5:
                    extraMaterialChancePerTree += 0.05f;
                    continue;
                case 6:
                    criticalChance += 0.02f;
                    continue;
                case 7:
                    woodIncomePerTimberjackSession += 10;
                    continue;
                case 8:
                    maximumAmountOfWood += 500;
                    continue;
                case 9:
                    woodIncomePerTimberjackSession += 20;
                    continue;
                case 10:
                    // Both slot counts go from 1 to 2, at levels 10 and 11 respectively, and no
                    // later level raises them.
                    amountOfUnlockedWoodSlots++;
                    continue;
                case 11:
                    amountOfUnlockedWoodcuttingSlots++;
                    continue;
                case 12:
                    woodIncomePerTimberjackSession += 30;
                    continue;
                case 13:
                    maximumAmountOfWood += 500;
                    continue;
                case 14:
                    extraMaterialChancePerTree += 0.05f;
                    continue;
                case 15:
                    maximumAmountOfWood += 500;
                    continue;
                case 16:
                    woodIncomePerTimberjackSession += 40;
                    continue;
                case 17:
                    extraMaterialChancePerTree += 0.05f;
                    continue;
                case 18:
                    maximumAmountOfWood += 500;
                    continue;
                case 19:
                    woodIncomePerTimberjackSession += 40;
                    continue;
                case 20:
                    extraMaterialChancePerTree += 0.05f;
                    continue;
                case 21:
                    woodIncomePerTimberjackSession += 50;
                    continue;
                case 22:
                    maximumAmountOfWood += 500;
                    continue;
                case 23:
                    woodIncomePerTimberjackSession += 50;
                    continue;
                case 24:
                    maximumAmountOfWood += 500;
                    continue;
                // From level 25 on the totals are: income 270, max wood 3500, extra chance 0.45, 2
                // wood slots, 2 woodcutting slots, critical 0.07.
                case 25:
                    criticalChance += 0.02f;
                    continue;
                default:
                    continue;
            }
        }

        // The woodcutting values are saved even before the system unlocks at level 3, as the base
        // settings.
        SaveStateManager.instance.SetStatBuffInfo(StatName.CriticalChance, criticalChance);
        SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(woodIncomePerTimberjackSession, true);
        SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(maximumAmountOfWood, true);
        SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(maximumAmountOfWood, true);
        SaveStateManager.instance.SetAmountOfUnlockedWoodcuttingAreas(amountOfUnlockedWoodSlots, true);
        SaveStateManager.instance.SaveWoodcuttingSystemSlotsUnlocked(amountOfUnlockedWoodcuttingSlots, true);
        SaveStateManager.instance.SetWoodcuttingSystemExtraMaterialChance(extraMaterialChancePerTree, true);
    }
}
