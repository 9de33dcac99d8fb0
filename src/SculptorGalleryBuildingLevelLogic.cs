/*
 * Derives the sculptor gallery's skill damage bonus and blessing system unlocks from its saved
 * level. LoadBuildingUnlocks walks levels 1 through the saved level and sums the damage
 * increments. At the levels given it also discovers letters and statues and sets statue slots,
 * then saves the damage total once after the loop.
 */
using UnityEngine;

public class SculptorGalleryBuildingLevelLogic : BuildingLevelLogic
{
    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);
        float skillDamageBuffToBeSaved = 0;
        // Example at level 8: 0.1 + 0.05 + 0.05 + 0.05 + 0.05 + 0.1 = 0.4, with level 5 adding no
        // damage. Levels above 25 reach the default and add nothing.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    SaveStateManager.instance.DiscoverLetter(0);
                    continue;
                case 2:
                    skillDamageBuffToBeSaved += 0.1f;
                    continue;
                case 3:
                    skillDamageBuffToBeSaved += 0.05f;
                    continue;
                case 4:
                    skillDamageBuffToBeSaved += 0.05f;
                    continue;
                case 5:
                    // The blessing system unlocks with statues 0 and 1 and a letter, and these
                    // calls repeat on every load at level 5 or above.
                    SaveStateManager.instance.UnlockBlessingSystem();
                    SaveStateManager.instance.DiscoverStatue(0);
                    SaveStateManager.instance.DiscoverStatue(1);
                    SaveStateManager.instance.DiscoverLetter(3);
                    continue;
                case 6:
                    skillDamageBuffToBeSaved += 0.05f;
                    continue;
                case 7:
                    skillDamageBuffToBeSaved += 0.05f;
                    continue;
                case 8:
                    skillDamageBuffToBeSaved += 0.1f;
                    continue;
                case 9:
                    SaveStateManager.instance.DiscoverStatue(2);
                    SaveStateManager.instance.DiscoverStatue(3);
                    continue;
                case 10:
                    skillDamageBuffToBeSaved += 0.05f;
                    continue;
                case 11:
                    skillDamageBuffToBeSaved += 0.05f;
                    continue;
                case 12:
                    // The slot count is assigned rather than added: 2 here, replaced by 3 at level
                    // 25 within the same pass.
                    SaveStateManager.instance.SaveAmountOfUnlockedStatuesSlots(2, true);
                    continue;
                case 13:
                    skillDamageBuffToBeSaved += 0.1f;
                    continue;
                case 14:
                    SaveStateManager.instance.DiscoverStatue(10);
                    SaveStateManager.instance.DiscoverStatue(11);
                    continue;
                case 15:
                    skillDamageBuffToBeSaved += 0.1f;
                    continue;
                case 16:
                    skillDamageBuffToBeSaved += 0.1f;
                    continue;
                case 17:
                    skillDamageBuffToBeSaved += 0.2f;
                    continue;
                case 18:
                    SaveStateManager.instance.DiscoverStatue(12);
                    SaveStateManager.instance.DiscoverStatue(13);
                    continue;
                case 19:
                    // Levels 19 through 24 each add 0.2, six in a row, worth 1.2 together.
                    skillDamageBuffToBeSaved += 0.2f;
                    continue;
                case 20:
                    skillDamageBuffToBeSaved += 0.2f;
                    continue;
                case 21:
                    skillDamageBuffToBeSaved += 0.2f;
                    continue;
                case 22:
                    skillDamageBuffToBeSaved += 0.2f;
                    continue;
                case 23:
                    skillDamageBuffToBeSaved += 0.2f;
                    continue;
                case 24:
                    skillDamageBuffToBeSaved += 0.2f;
                    continue;
                case 25:
                    SaveStateManager.instance.SaveAmountOfUnlockedStatuesSlots(3, true);
                    continue;
                default:
                    continue;
            }
        }

        // At level 24 or above the total is 2.2, give or take float rounding; a level-0 gallery
        // still saves 0.
        SaveStateManager.instance.SetStatBuffInfo(StatName.SkillDamage, skillDamageBuffToBeSaved);
    }
}
