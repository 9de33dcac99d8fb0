/*
 * Handles a sculptor gallery building whose upgrades unlock the Sculptor character, grant skill
 * damage buffs, unlock the blessing system, discover statues and add statue slots. Start loads the
 * saved level, picks the animation for its level band and attaches the blessing submenu if the
 * system is already unlocked. The blessing tutorial opens after the upgrade animation into level
 * 5, or from CheckTutorials for a save at level 5 or above that hasn't seen it. DefineSubMenu runs
 * again at level 5, because the submenu is only attached once the system is unlocked.
 */
using UnityEngine;

public class SculptorGallery : VillageBuilding
{
    public GameObject blessingSystemTutorialPrefab;

    public BlessingSystemMenu blessingSystemSubMenu;

    private void Start()
    {
        LoadLevel();

        DefineAnimation();

        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // Level 0 has its own "Level0" animation; 1–4 plays "Level1", 5–9 "Level5", and 10 and
        // above "Level10".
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
        else if (currentBuildingLevel >= 10)
        {
            animator.Play("Level10");
        }
    }

    public override void UpgradeBuilding()
    {
        base.UpgradeBuilding();

        if (currentBuildingLevel == 1)
        {
            // Level 1 saves the Sculptor as unlocked, earns the matching character achievement
            // through SteamStatsManager, and discovers letter 0 before checking mail.
            SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);

            SteamStatsManager.instance.EarnUnlockedCharacterAchievement(CharacterClass.Sculptor);

            SaveStateManager.instance.DiscoverLetter(0);
            villageManager.CheckNewMail();
        }
        else if (currentBuildingLevel == 2)
        {
            // The skill damage amounts passed across levels 2 to 24 add up to 2.2: 0.1, 0.05 and
            // 0.05 early, rising to 0.2 for each of levels 17 and 19–24.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.1f);
        }
        else if (currentBuildingLevel == 3)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.05f);
        }
        else if (currentBuildingLevel == 4)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.05f);
        }
        else if (currentBuildingLevel == 5)
        {
            // The unlock is saved before DefineSubMenu, so IsBlessingSystemUnlocked passes and the
            // submenu is attached and initialized in this upgrade; statues 0 and 1 are discovered
            // first.
            SaveStateManager.instance.UnlockBlessingSystem();
            SaveStateManager.instance.DiscoverStatue(0);
            SaveStateManager.instance.DiscoverStatue(1);

            DefineSubMenu();

            SaveStateManager.instance.DiscoverLetter(3);
            villageManager.CheckNewMail();
        }
        else if (currentBuildingLevel == 6)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.05f);
        }
        else if (currentBuildingLevel == 7)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.05f);
        }
        else if (currentBuildingLevel == 8)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.1f);
        }
        else if (currentBuildingLevel == 9)
        {
            SaveStateManager.instance.DiscoverStatue(2);
            SaveStateManager.instance.DiscoverStatue(3);

            // Later statue discoveries flag new content on the submenu that was attached at level
            // 5.
            blessingSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 10)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.05f);
        }
        else if (currentBuildingLevel == 11)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.05f);
        }
        else if (currentBuildingLevel == 12)
        {
            // Statue slots rise to 2 here and to 3 at level 25, the last rewarded level.
            SaveStateManager.instance.SaveAmountOfUnlockedStatuesSlots(2);

            blessingSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 13)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.1f);
        }
        else if (currentBuildingLevel == 14)
        {
            // Statue IDs go from 3 to 10 here; they are passed to DiscoverStatue as they stand.
            SaveStateManager.instance.DiscoverStatue(10);
            SaveStateManager.instance.DiscoverStatue(11);

            blessingSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 15)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.1f);
        }
        else if (currentBuildingLevel == 16)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.1f);
        }
        else if (currentBuildingLevel == 17)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.2f);
        }
        else if (currentBuildingLevel == 18)
        {
            SaveStateManager.instance.DiscoverStatue(12);
            SaveStateManager.instance.DiscoverStatue(13);

            blessingSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 19)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.2f);
        }
        else if (currentBuildingLevel == 20)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.2f);
        }
        else if (currentBuildingLevel == 21)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.2f);
        }
        else if (currentBuildingLevel == 22)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.2f);
        }
        else if (currentBuildingLevel == 23)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.2f);
        }
        else if (currentBuildingLevel == 24)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.SkillDamage, 0.2f);
        }
        else if (currentBuildingLevel == 25)
        {
            SaveStateManager.instance.SaveAmountOfUnlockedStatuesSlots(3);

            blessingSystemSubMenu.SetNewContentUnlocked();
        }
    }

    public override void CheckTutorials()
    {
        base.CheckTutorials();

        // Catches saves already at level 5 or above with the blessing tutorial flag unset, then
        // sets it so the tutorial doesn't open again.
        if (currentBuildingLevel >= 5 && !SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.BlessingSystem))
        {
            villageManager.OpenTutorial(blessingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.BlessingSystem, true);
        }
    }

    public override void UpgradeAnimationFinished()
    {
        base.UpgradeAnimationFinished();

        // Only the upgrade that lands exactly on level 5 opens the tutorial here, with no
        // seen-check.
        if (currentBuildingLevel == 5)
        {
            villageManager.OpenTutorial(blessingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.BlessingSystem, true);
        }
    }

    public void SetNewStatueDiscovered()
    {
        // Lets other code mark new content on the blessing submenu, apart from the upgrades above.
        blessingSystemSubMenu.SetNewContentUnlocked();
    }

    void DefineSubMenu()
    {
        // Before the blessing system is unlocked, buildingSubMenu keeps whatever value the base
        // class gives it.
        if (SaveStateManager.instance.IsBlessingSystemUnlocked())
        {
            buildingSubMenu = blessingSystemSubMenu;
            blessingSystemSubMenu.InitializeBlessingSystemMenu();
        }
    }
}
