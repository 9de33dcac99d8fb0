/*
 * Handles a town hall building whose upgrades grant one stat buff per level for levels 1 to 29,
 * cycling among experience gain, magnet radius, reroll count and remove count. Levels 7 and 8 also
 * unlock the reroll and remove systems. It declares no Start and no submenu of its own;
 * DefineAnimation maps the level to one of five animation bands.
 */
using UnityEngine;

public class TownHall : VillageBuilding
{
    public override void DefineAnimation()
    {
        // 0 plays "Level0", 1–4 "Level1", 5–9 "Level5", 10–14 "Level10", and 15 and above
        // "Level15".
        if (currentBuildingLevel == 0)
        {
            animator.Play("Level0");
        }
        else if (currentBuildingLevel > 0 && currentBuildingLevel <= 4)
        {
            animator.Play("Level1");
        }
        else if (currentBuildingLevel >= 5 && currentBuildingLevel <= 9)
        {
            animator.Play("Level5");
        }
        else if (currentBuildingLevel >= 10 && currentBuildingLevel <= 14)
        {
            animator.Play("Level10");
        }
        else if (currentBuildingLevel >= 15)
        {
            animator.Play("Level15");
        }
    }

    public override void UpgradeBuilding()
    {
        base.UpgradeBuilding();

        if(currentBuildingLevel == 1)
        {
            // The experience gain amounts over the whole table add up to 0.18: 0.01 at levels 1,
            // 3, 4 and 5, and 0.02 at levels 6, 11, 13, 17, 18, 22 and 27.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.01f);
        }
        else if (currentBuildingLevel == 2)
        {
            // Magnet radius gets 0.05 at each of levels 2, 9, 14, 19, 23 and 26, so the amounts
            // passed add up to 0.3.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MagnetRadius, 0.05f);
        }
        else if (currentBuildingLevel == 3)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.01f);
        }
        else if (currentBuildingLevel == 4)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.01f);
        }
        else if (currentBuildingLevel == 5)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.01f);
        }
        else if (currentBuildingLevel == 6)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.02f);
        }
        else if (currentBuildingLevel == 7)
        {
            // The reroll system unlocks here along with the first reroll; levels 10, 15, 20, 24
            // and 28 each add one more, six reroll increments in all.
            SaveStateManager.instance.UnlockRerollSystem();
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 1);
        }
        else if (currentBuildingLevel == 8)
        {
            // The remove system unlocks here with the first remove; levels 12, 16, 21, 25 and 29
            // each add one more, six remove increments in all.
            SaveStateManager.instance.UnlockRemoveSystem();
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RemoveCount, 1);
        }
        else if (currentBuildingLevel == 9)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MagnetRadius, 0.05f);
        }
        else if (currentBuildingLevel == 10)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 1);
        }
        else if (currentBuildingLevel == 11)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.02f);
        }
        else if (currentBuildingLevel == 12)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RemoveCount, 1);
        }
        else if (currentBuildingLevel == 13)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.02f);
        }
        else if (currentBuildingLevel == 14)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MagnetRadius, 0.05f);
        }
        else if (currentBuildingLevel == 15)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 1);
        }
        else if (currentBuildingLevel == 16)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RemoveCount, 1);
        }
        else if (currentBuildingLevel == 17)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.02f);
        }
        else if (currentBuildingLevel == 18)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.02f);
        }
        else if (currentBuildingLevel == 19)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MagnetRadius, 0.05f);
        }
        else if (currentBuildingLevel == 20)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 1);
        }
        else if (currentBuildingLevel == 21)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RemoveCount, 1);
        }
        else if (currentBuildingLevel == 22)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.02f);
        }
        else if (currentBuildingLevel == 23)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MagnetRadius, 0.05f);
        }
        else if (currentBuildingLevel == 24)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 1);
        }
        else if (currentBuildingLevel == 25)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RemoveCount, 1);
        }
        else if (currentBuildingLevel == 26)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MagnetRadius, 0.05f);
        }
        else if (currentBuildingLevel == 27)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.ExperienceGain, 0.02f);
        }
        else if (currentBuildingLevel == 28)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 1);
        }
        else if (currentBuildingLevel == 29)
        {
            // Level 29 is the last branch; levels above it get no reward in this method.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.RemoveCount, 1);
        }
    }
}
