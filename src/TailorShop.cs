/*
 * Handles a tailor shop building whose upgrades unlock the Seamstress character, grant dash
 * cooldown buffs, and unlock and then raise the weaving system. Start loads the saved level, picks
 * the animation for its band and attaches the weaving submenu if that system is already unlocked.
 * The weaving tutorial opens after the upgrade animation into level 11, or from CheckTutorials for
 * a save at 11 or above that hasn't seen it.
 */
using UnityEngine;

public class TailorShop : VillageBuilding
{
    public WeavingSystemSubMenu weavingSystemSubMenu;

    public GameObject weavingSystemTutorialPrefab;

    private void Start()
    {
        LoadLevel();

        DefineAnimation();

        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // Bands are uneven: 0 plays "Level0", 1–4 "Level1", 5–9 "Level5", 10–11 "Level10", exactly
        // 12 "Level12", and anything above 12 "Level13".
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
        else if (currentBuildingLevel >= 10 && currentBuildingLevel <= 11)
        {
            animator.Play("Level10");
        }
        else if (currentBuildingLevel == 12)
        {
            animator.Play("Level12");
        }
        else if(currentBuildingLevel > 12)
        {
            animator.Play("Level13");
        }
    }

    public override void UpgradeBuilding()
    {
        base.UpgradeBuilding();

        if (currentBuildingLevel == 1)
        {
            // Level 1 saves the Seamstress as unlocked, earns its achievement through
            // SteamStatsManager, and discovers letter 1 before checking mail.
            SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);

            SteamStatsManager.instance.EarnUnlockedCharacterAchievement(CharacterClass.Seamstress);

            SaveStateManager.instance.DiscoverLetter(1);
            villageManager.CheckNewMail();
        }
        else if (currentBuildingLevel == 2)
        {
            // The dash cooldown amounts over levels 2 to 10 add up to 0.1: 0.01 on each level
            // except level 6, which passes 0.02.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 3)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 4)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 5)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 6)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.02f);
        }
        else if (currentBuildingLevel == 7)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 8)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 9)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 10)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.DashCooldown, 0.01f);
        }
        else if (currentBuildingLevel == 11)
        {
            // The unlock is saved before DefineSubMenu, so IsWeavingSystemUnlocked passes and the
            // weaving submenu is attached in the same upgrade.
            SaveStateManager.instance.UnlockWeavingSystem();
            SaveStateManager.instance.DiscoverLetter(19);
            DefineSubMenu();
        }
        else if (currentBuildingLevel == 12)
        {
            // Level 12 raises the weaving system to level 2; no branch handles levels above 12.
            SaveStateManager.instance.SetWeavingSystemLevel(2);
        }
    }

    void DefineSubMenu()
    {
        if (SaveStateManager.instance.IsWeavingSystemUnlocked())
        {
            // This assignment only happens once weaving is unlocked; until then buildingSubMenu
            // keeps the base class value.
            buildingSubMenu = weavingSystemSubMenu;
            weavingSystemSubMenu.InitializeSubMenu();
        }
    }

    public override void UpgradeAnimationFinished()
    {
        base.UpgradeAnimationFinished();

        // The upgrade that lands exactly on level 11 opens the tutorial right after its animation
        // and sets the seen flag.
        if (currentBuildingLevel == 11)
        {
            villageManager.OpenTutorial(weavingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.WeavingSystem, true);
        }
    }

    public override void CheckTutorials()
    {
        base.CheckTutorials();

        // Catches saves at level 11 or above with the weaving tutorial flag unset, then sets it so
        // it won't open again.
        if (currentBuildingLevel >= 11 && !SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.WeavingSystem))
        {
            villageManager.OpenTutorial(weavingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.WeavingSystem, true);
        }
    }
}
