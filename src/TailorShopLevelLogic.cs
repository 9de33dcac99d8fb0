/*
 * Computes the tailor shop's dash cooldown buff and weaving system progress from its saved level.
 * It walks levels 1 through the saved level and saves the result after the loop.
 */
using UnityEngine;

public class TailorShopLevelLogic : BuildingLevelLogic
{
    // Increases dash cooldown by 1% each level.
    // Unlocks weaving system at level 11 and upgrades it to lvl 2 at level 12
    
    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        float dashCooldown = 0;
        int weavingSystemLevel = 0;

        // Levels 2 to 5 and 7 to 10 add 0.01 each and level 6 adds 0.02, so from level 10 on the
        // total is 0.10. break only leaves the switch, and the loop continues.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    SaveStateManager.instance.DiscoverLetter(1);
                    break;
                case 2:
                    dashCooldown += 0.01f;
                    break;
                case 3:
                    dashCooldown += 0.01f;
                    break;
                case 4:
                    dashCooldown += 0.01f;
                    break;
                case 5:
                    dashCooldown += 0.01f;
                    break;
                case 6:
                    dashCooldown += 0.02f;
                    break;
                case 7:
                    dashCooldown += 0.01f;
                    break;
                case 8:
                    dashCooldown += 0.01f;
                    break;
                case 9:
                    dashCooldown += 0.01f;
                    break;
                case 10:
                    dashCooldown += 0.01f;
                    break;
                case 11:
                    SaveStateManager.instance.UnlockWeavingSystem();
                    SaveStateManager.instance.DiscoverLetter(19);
                    break;
                case 12:
                    weavingSystemLevel = 2;
                    break;
                default:
                    continue;
            }
        }

        SaveStateManager.instance.SetStatBuffInfo(StatName.DashCooldown, dashCooldown);

        // Only level 12 or above sets this, so below that the weaving level in the save state is
        // not written here.
        if(weavingSystemLevel > 0)
        {
            SaveStateManager.instance.SetWeavingSystemLevel(weavingSystemLevel, true);
        }
    }
}
