/*
 * Rebuilds the farming system's settings from the farm's saved level. LoadBuildingUnlocks starts
 * from base values, walks levels 1 through the saved level, and then saves all five values, so
 * even a farm below level 2 writes the base settings. Most cases assign an absolute value instead
 * of adding one, so a later level simply overwrites an earlier one for the same setting.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FarmLevelLogic", menuName = "Village/FarmLevelLogic")]
public class FarmLevelLogic : BuildingLevelLogic
{
    //Level 1 -> Discover letter farm
    //Level 2 -> Discover farming system
    //Level 7, 13 -> increase the amount of vegetable types unraveled
    //Level 9, 23 -> increase amount of land grid slots unlocked.
    //Level 18, 21 -> Increases chance of veggies being doubled 

    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        int amountOfUnlockedCrops = 5;
        int amountOfUnlockedLandSlots = 1;

        int amountOfVegetablesPerRun = 20;

        int vegetableOnInventoryLimit = 500;

        float vegetablePerRunChance = 0.05f;

        // Example at level 10: 7 crops, 2 land slots, 110 per run, limit 2000, double chance 0.05.
        // Levels above 23 reach the default and change nothing.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    // The letter discovery runs again on every call at level 1 or above.
                    SaveStateManager.instance.DiscoverLetter(10);
                    continue;
                case 2:
                    // The reassignments below restore the same base values the locals were
                    // declared with, and level 1 changes none of them, so they leave the result
                    // unchanged.
                    SaveStateManager.instance.UnlockFarmingSystem();
                    amountOfUnlockedCrops = 5;
                    amountOfUnlockedLandSlots = 1;
                    amountOfVegetablesPerRun = 20;
                    vegetableOnInventoryLimit = 500;
                    vegetablePerRunChance = 0.05f;
                    SaveStateManager.instance.DiscoverLetter(17);
                    continue;
                case 3:
                    amountOfVegetablesPerRun = 40;
                    continue;
                case 4:
                    vegetableOnInventoryLimit = 1000;
                    continue;
                case 5:
                    amountOfVegetablesPerRun = 70;
                    continue;
                case 6:
                    vegetableOnInventoryLimit = 1500;
                    continue;
                case 7:
                    // Crop count is set to 7 here and replaced by 10 at level 13.
                    amountOfUnlockedCrops = 7;
                    continue;
                case 8:
                    amountOfVegetablesPerRun = 110;
                    continue;
                case 9:
                    // Land slots go from 1 to 2 here and to 3 at level 23.
                    amountOfUnlockedLandSlots = 2;
                    continue;
                case 10:
                    vegetableOnInventoryLimit = 2000;
                    continue;
                case 11:
                    amountOfVegetablesPerRun = 150;
                    continue;
                case 12:
                    vegetableOnInventoryLimit = 2500;
                    continue;
                case 13:
                    amountOfUnlockedCrops = 10;
                    continue;
                case 14:
                    amountOfVegetablesPerRun = 200;
                    continue;
                case 15:
                    vegetableOnInventoryLimit = 3000;
                    continue;
                case 16:
                    amountOfVegetablesPerRun = 250;
                    continue;
                case 17:
                    vegetableOnInventoryLimit = 4000;
                    continue;
                case 18:
                    // The double chance is replaced rather than increased: 0.05 becomes 0.1 here
                    // and 0.15 at level 21.
                    vegetablePerRunChance = 0.1f;
                    continue;
                case 19:
                    amountOfVegetablesPerRun = 300;
                    continue;
                case 20:
                    vegetableOnInventoryLimit = 5000;
                    continue;
                case 21:
                    vegetablePerRunChance = 0.15f;
                    continue;
                case 22:
                    amountOfVegetablesPerRun = 350;
                    continue;
                case 23:
                    amountOfUnlockedLandSlots = 3;
                    continue;
                default:
                    continue;
            }
        }

        // These are saved after the loop whether or not the farming system was unlocked at level
        // 2.
        SaveStateManager.instance.SetFarmingSystemAmountPerRun(amountOfVegetablesPerRun, true);
        SaveStateManager.instance.SetFarmingSystemMaxAmount(vegetableOnInventoryLimit, true);
        SaveStateManager.instance.SetAmountOfUnlockedCrops(amountOfUnlockedCrops, true);
        SaveStateManager.instance.SaveFarmingSystemSlotsUnlocked(amountOfUnlockedLandSlots, true);
        SaveStateManager.instance.SetFarmingSystemDoubleChance(vegetablePerRunChance, true);
    }
}
