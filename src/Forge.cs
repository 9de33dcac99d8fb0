/*
 * Drives a village building whose level picks an Animator clip and whose upgrades each apply one
 * reward through SaveStateManager. Start runs LoadLevel first, and then DefineAnimation chooses a
 * clip from currentBuildingLevel and DefineSubMenu picks the sub-menu. UpgradeBuilding lets the
 * base class run first and then branches on currentBuildingLevel. Most levels save a WeaponDamage
 * stat buff, while levels 15, 20 and 24 instead unlock a character, the smithing system or a
 * smithing level. Reaching level 20 also swaps in the smithing sub-menu and, through
 * UpgradeAnimationFinished or CheckTutorials, opens its tutorial.
 */
using UnityEngine;

public class Forge : VillageBuilding
{
    public SmithingSystemSubMenu smithingSystemSubMenu;
    public GameObject smithingSystemTutorialPrefab;

    void Start()
    {
        LoadLevel();
        DefineAnimation();
        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // Levels above 0 fall into bands, and each band's clip is named after its lowest level
        // shown: level 3 plays "Level1", level 7 falls in 5–9 and plays "Level5", and any level
        // from 20 upward plays "Level20". A negative level matches no branch and leaves the
        // Animator untouched.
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
        else if (currentBuildingLevel >= 15 && currentBuildingLevel <= 19)
        {
            animator.Play("Level15");
        }
        else if (currentBuildingLevel >= 20)
        {
            animator.Play("Level20");
        }
    }

    public override void UpgradeBuilding()
    {
        base.UpgradeBuilding();

        // The branch uses the level as it stands after base.UpgradeBuilding returns, so each
        // branch is the reward for reaching that level. Only levels 1 to 28 are listed, and a
        // higher level grants nothing here. Buffs are 0.1 at levels 1, 6 and 14, 0.05 at the other
        // levels from 2 to 13, and 0.2 at level 28.
        if (currentBuildingLevel == 1)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 2)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 3)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }
        else if (currentBuildingLevel == 4)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 5)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);        
        }
        else if (currentBuildingLevel == 6)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 7)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 8)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 9)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 10)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 11)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 12)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 13)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 14)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 15)
        {
            // Level 15 grants no stat buff. It records the Blacksmith class as unlocked, marks
            // letter 16 as discovered and only then asks villageManager to check for new mail.
            SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Blacksmith);
            SaveStateManager.instance.DiscoverLetter(16);
            villageManager.CheckNewMail();
        }

        else if (currentBuildingLevel == 16)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.05f);
        }

        else if (currentBuildingLevel == 17)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 18)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 19)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 20)
        {
            // The system is unlocked before DefineSubMenu is called, because DefineSubMenu only
            // switches menus once IsSmithingSystemUnlocked reports true. This puts the smithing
            // menu in place right away rather than at the next Start.
            SaveStateManager.instance.UnlockSmithingSystem();
            SaveStateManager.instance.DiscoverLetter(20);
            DefineSubMenu();
        }

        else if (currentBuildingLevel == 21)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 22)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 23)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 24)
        {
            // Level 24 sets the smithing system level to 2 in place of a stat buff.
            SaveStateManager.instance.SetSmithingSystemLevel(2, false);
        }

        else if (currentBuildingLevel == 25)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 26)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 27)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.1f);
        }

        else if (currentBuildingLevel == 28)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.WeaponDamage, 0.2f);
        }
    }

    void DefineSubMenu()
    {
        // When the system is unlocked, buildingSubMenu is replaced by smithingSystemSubMenu and
        // that menu is initialised. Otherwise buildingSubMenu keeps whatever it already holds.
        if (SaveStateManager.instance.IsSmithingSystemUnlocked())
        {
            buildingSubMenu = smithingSystemSubMenu;
            smithingSystemSubMenu.InitializeSubMenu();
        }
    }

    public override void UpgradeAnimationFinished()
    {
        base.UpgradeAnimationFinished();

        // Once the level-20 upgrade animation ends, the smithing tutorial opens and is recorded as
        // seen. Unlike CheckTutorials, this path does not consult IsTutorialAlreadySeen first.
        if (currentBuildingLevel == 20)
        {
            villageManager.OpenTutorial(smithingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.SmithingSystem, true);
        }
    }

    public override void CheckTutorials()
    {
        base.CheckTutorials();

        // The check covers any level of 20 or more, so a building past that level still gets the
        // tutorial if it was never recorded as seen. Marking it seen keeps later checks from
        // opening it again.
        if ((currentBuildingLevel >= 20) && !SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.SmithingSystem))
        {
            villageManager.OpenTutorial(smithingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.SmithingSystem, true);
        }
    }
}
