/*
 * Derives the restaurant's combat buffs, food system unlocks and healing drop chance from its
 * saved level. LoadBuildingUnlocks walks levels 1 through the saved level and sums attack speed,
 * health and drop chance. At the levels given it also discovers recipes and a letter and sets food
 * slots, then saves the three totals after the loop.
 */
using UnityEngine;

public class RestaurantLevelLogic : BuildingLevelLogic
{
    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        var buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        float attackSpeed = 0;
        int healthGain = 0;
        // Starts at 0.001 rather than 0, so even level 0 saves that base drop chance; levels 17,
        // 18 and 22 each add 0.0005, reaching 0.0025.
        float dropProbabilityIncrease = 0.001f;

        // Example at level 10: attack speed 0.08 from levels 1, 4, 6 and 9; health 2 from levels 2
        // and 8; drop chance 0.001. Levels above 24 reach the default.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    attackSpeed += 0.02f;
                    continue;
                case 2:
                    healthGain += 1;
                    continue;
                case 3:
                    // The food system unlocks with its first two recipes and a letter, and these
                    // calls repeat on every load at level 3 or above.
                    SaveStateManager.instance.UnlockFoodSystem();
                    SaveStateManager.instance.DiscoverRecipe(0);
                    SaveStateManager.instance.DiscoverRecipe(1);
                    SaveStateManager.instance.DiscoverLetter(2);
                    continue;
                case 4:
                    attackSpeed += 0.02f;
                    continue;
                case 5:
                    SaveStateManager.instance.DiscoverRecipe(2);
                    SaveStateManager.instance.DiscoverRecipe(3);
                    continue;
                case 6:
                    attackSpeed += 0.02f;
                    continue;
                case 7:
                    SaveStateManager.instance.DiscoverRecipe(4);
                    SaveStateManager.instance.DiscoverRecipe(5);
                    continue;
                case 8:
                    healthGain += 1;
                    continue;
                case 9:
                    attackSpeed += 0.02f;
                    continue;
                case 10:
                    SaveStateManager.instance.DiscoverRecipe(6);
                    SaveStateManager.instance.DiscoverRecipe(7);
                    continue;
                case 11:
                    attackSpeed += 0.02f;
                    continue;
                case 12:
                    SaveStateManager.instance.DiscoverRecipe(8);
                    SaveStateManager.instance.DiscoverRecipe(9);
                    SaveStateManager.instance.DiscoverRecipe(10);
                    continue;
                case 13:
                    attackSpeed += 0.02f;
                    continue;
                case 14:
                    // Slots are set directly, not added: 2 here, then overwritten with 3 at level
                    // 24 later in the same pass.
                    SaveStateManager.instance.SaveAmountOfUnlockedFoodSlots(2, true);
                    continue;
                case 15:
                    SaveStateManager.instance.DiscoverRecipe(18);
                    SaveStateManager.instance.DiscoverRecipe(19);
                    continue;
                case 16:
                    healthGain += 1;
                    continue;
                case 17:
                    dropProbabilityIncrease += 0.0005f;
                    continue;
                case 18:
                    dropProbabilityIncrease += 0.0005f;
                    continue;
                case 19:
                    attackSpeed += 0.02f;
                    continue;
                case 20:
                    SaveStateManager.instance.DiscoverRecipe(20);
                    SaveStateManager.instance.DiscoverRecipe(21);
                    continue;
                case 21:
                    attackSpeed += 0.02f;
                    continue;
                case 22:
                    dropProbabilityIncrease += 0.0005f;
                    continue;
                case 23:
                    SaveStateManager.instance.DiscoverRecipe(23);
                    SaveStateManager.instance.DiscoverRecipe(24);
                    SaveStateManager.instance.DiscoverRecipe(25);
                    continue;
                case 24:
                    SaveStateManager.instance.SaveAmountOfUnlockedFoodSlots(3, true);
                    continue;
                default:
                    continue;
            }
        }

        // From level 21 on, attack speed totals 0.16 and health 3.
        SaveStateManager.instance.SetStatBuffInfo(StatName.AttackSpeed, attackSpeed);
        // healthGain is an integer count, passed to the same stat-buff setter used for the float
        // totals.
        SaveStateManager.instance.SetStatBuffInfo(StatName.MaxHealth, healthGain);
        SaveStateManager.instance.SetHealingDropChance(dropProbabilityIncrease, true);
    }
}
