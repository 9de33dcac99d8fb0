/*
 * Drives a village building whose level picks an animator state, shows a financing tutorial once,
 * and grants a reward at each upgrade level. On load the saved level is read first, so the
 * animation and sub-menu setup both see it. Each upgrade runs the base upgrade and then applies
 * the reward for the level as it stands afterwards. A reward is either financing-system limits
 * written to SaveStateManager, plus a new-content mark on the financing menu, or a gold-gain stat
 * buff. The financing menu becomes the building's sub-menu only from level 1 on.
 */
using UnityEngine;

public class Bank : VillageBuilding
{
    /// <summary>
    /// Prefab handed to villageManager.OpenTutorial when the financing tutorial is shown.
    /// </summary>
    public GameObject financingSystemTutorialPrefab;
    /// <summary>
    /// Becomes buildingSubMenu once the level is above 0, and is told whenever an upgrade unlocks
    /// new financing content.
    /// </summary>
    public FinancingSystemMenu financingSystem;

    void Start()
    {
        // LoadLevel must run before the next two calls, because both branch on
        // currentBuildingLevel.
        LoadLevel();
        DefineAnimation();
        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // Levels map to states in bands of five: 0 plays Level0, 1 to 4 play Level1, 5 to 9 play
        // Level5, and so on up to Level25 for 25 and above. Level 12, for example, plays Level10.
        // A negative level matches no branch and plays nothing.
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
        else if (currentBuildingLevel >= 20 && currentBuildingLevel <= 24)
        {
            animator.Play("Level20");
        }
        else if (currentBuildingLevel >= 25)
        {
            animator.Play("Level25");
        }
    }

    public override void UpgradeBuilding()
    {
        // The branches below read currentBuildingLevel after the base upgrade has run, and at most
        // one of them fires per call. Levels above 33 get nothing beyond the base upgrade.
        base.UpgradeBuilding();
        if (currentBuildingLevel == 1)
        {
            // Level 1 switches the financing system on with its starting per-run rate, cap and
            // maximum investment. It then makes the system the sub-menu and runs the letter and
            // mail check. Unlike the later financing steps, it does not call
            // SetNewContentUnlocked.
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.05f);
            SaveStateManager.instance.SetFinancingSystemMaxAmount(20000);
            SaveStateManager.instance.SetFinancingSystemMaxInvestAmount(5000);
            DefineSubMenu();
            SaveStateManager.instance.DiscoverLetter(15);
            villageManager.CheckNewMail();
        }
        else if (currentBuildingLevel == 2)
        {
            // Gold-gain levels only record the stat buff and leave the financing menu's unlock
            // mark alone.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.03f);
        }
        else if (currentBuildingLevel == 3)
        {
            // Each financing step passes a whole new figure rather than an increment. Across the
            // levels the per-run rate goes from 0.05 to 0.22, the cap from 20000 to 270000 and the
            // investment limit from 5000 to 30000, and each only rises.
            SaveStateManager.instance.SetFinancingSystemMaxAmount(30000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 4)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.03f);
        }
        else if (currentBuildingLevel == 5)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.06f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 6)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.04f);
        }
        else if (currentBuildingLevel == 7)
        {
            SaveStateManager.instance.SetFinancingSystemMaxInvestAmount(10000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 8)
        {
            SaveStateManager.instance.SetFinancingSystemMaxAmount(50000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 9)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.07f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 10)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.1f);
        }
        else if (currentBuildingLevel == 11)
        {
            SaveStateManager.instance.SetFinancingSystemMaxInvestAmount(15000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 12)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.08f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 13)
        {
            SaveStateManager.instance.SetFinancingSystemMaxAmount(80000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 14)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.09f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 15)
        {
            SaveStateManager.instance.SetFinancingSystemMaxInvestAmount(20000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 16)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.1f);
        }
        else if (currentBuildingLevel == 17)
        {
            SaveStateManager.instance.SetFinancingSystemMaxAmount(120000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 18)
        {
            SaveStateManager.instance.SetFinancingSystemMaxInvestAmount(25000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 19)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.11f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 20)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.1f);
        }
        else if (currentBuildingLevel == 21)
        {
            SaveStateManager.instance.SetFinancingSystemMaxAmount(170000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 22)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.1f);
        }
        else if (currentBuildingLevel == 23)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.13f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 24)
        {
            SaveStateManager.instance.SetFinancingSystemMaxInvestAmount(30000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 25)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.15f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 26)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.1f);
        }
        else if (currentBuildingLevel == 27)
        {
            SaveStateManager.instance.SetFinancingSystemMaxAmount(220000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 28)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.17f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 29)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.1f);
        }
        else if (currentBuildingLevel == 30)
        {
            SaveStateManager.instance.SetFinancingSystemMaxAmount(270000);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 31)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.19f);
            financingSystem.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 32)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.GoldGain, 0.1f);
        }
        else if (currentBuildingLevel == 33)
        {
            SaveStateManager.instance.SetFinancingSystemAmountPerRun(0.22f);
            financingSystem.SetNewContentUnlocked();
        }
    }

    public override void CheckTutorials()
    {
        base.CheckTutorials();
        // Shows the financing tutorial for any built bank whose tutorial is unseen. The seen flag
        // is set right after opening, so later checks skip it.
        if (currentBuildingLevel >= 1 && !SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.Financing))
        {
            villageManager.OpenTutorial(financingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.Financing, true);
        }
    }

    public override void UpgradeAnimationFinished()
    {
        base.UpgradeAnimationFinished();
        // Reaching level 1 opens the tutorial when the upgrade animation ends and records it as
        // seen, so CheckTutorials will not open it again.
        if (currentBuildingLevel == 1)
        {
            villageManager.OpenTutorial(financingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.Financing, true);
        }
    }

    private void DefineSubMenu()
    {
        // At level 0, buildingSubMenu is left as it was and the financing menu is not initialised.
        // This method runs from Start and again from the level 1 upgrade.
        if (currentBuildingLevel > 0)
        {
            buildingSubMenu = financingSystem;
            financingSystem.InitializeFinancingSystemMenu();
        }
    }
}
