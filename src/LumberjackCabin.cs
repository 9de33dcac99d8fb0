/*
 * Village building that follows the same level-driven setup as the other buildings, and also
 * unlocks and grows the woodcutting system as it upgrades. Start loads the saved level before
 * choosing the animation and the sub menu. Each upgrade level applies one reward, and levels past
 * 3 also flag new content on the woodcutting sub menu. The secret exits and woodgathering
 * tutorials are each shown once, tracked through their saved status.
 */
using UnityEngine;

public class LumberjackCabin : VillageBuilding
{
    public GameObject secretExitsTutorialPrefab;
    public GameObject woodgatheringSystemTutorialPrefab;

    public BoxCollider2D selectorBox;

    public WoodcuttingSystemMenu woodcuttingSystemSubMenu;

    private void Start()
    {
        LoadLevel();
        DefineAnimation();
        DefineSubMenu();
    }

    public override void LoadLevel()
    {
        currentBuildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingInfo.buildingType);

        // A negative level disables the selector collider and blocks selection.
        if (currentBuildingLevel < 0)
        {
            selectorBox.enabled = false;
            cannotBeSelected = true;
        }
    }

    public override void DefineAnimation()
    {
        // Negative levels play "Level-1", 0 plays "Level0", and every positive level plays
        // "Level1".
        if (currentBuildingLevel < 0)
        {
            animator.Play("Level-1");
            return;
        }

        if (currentBuildingLevel == 0)
        {
            animator.Play("Level0");
            return;
        }

        if (currentBuildingLevel > 0)
        {
            animator.Play("Level1");
            return;
        }
    }

    public override void UpgradeBuilding()
    {
        // Every branch returns, so one reward applies per call, and levels above 25 add nothing
        // here.
        base.UpgradeBuilding();

        if(currentBuildingLevel == 1)
        {
            SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
            SteamStatsManager.instance.EarnUnlockedCharacterAchievement(CharacterClass.Lumberjack);

            SaveStateManager.instance.DiscoverLetter(6);
            SaveStateManager.instance.DiscoverSecret(1);
            villageManager.CheckNewMail();
            return;
        }

        if(currentBuildingLevel == 2)
        {
            // Levels 2, 6 and 25 save critical chance buffs of 0.03, 0.02 and 0.02.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.CriticalChance, 0.03f);
            return;
        }

        if (currentBuildingLevel == 3)
        {
            // The system is unlocked before DefineSubMenu, because DefineSubMenu checks that saved
            // flag.
            SaveStateManager.instance.UnlockWoodcuttingSystem();
            DefineSubMenu();
            SaveStateManager.instance.DiscoverLetter(12);
            villageManager.CheckNewMail();
            return;
        }

        if (currentBuildingLevel == 4)
        {
            // The amount per run rises to 30, 40, 60, 90, 130, 170, 220 and 270 at levels 4, 7, 9,
            // 12, 16, 19, 21 and 23.
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(30, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 5)
        {
            // The extra material chance rises to 0.3, 0.35, 0.4 and 0.45 at levels 5, 14, 17 and
            // 20.
            SaveStateManager.instance.SetWoodcuttingSystemExtraMaterialChance(0.3f, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if(currentBuildingLevel == 6)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.CriticalChance, 0.02f);
            return;
        }

        if (currentBuildingLevel == 7)
        {
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(40, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 8)
        {
            // The maximum amount rises to 1000, 1500, 2000, 2500, 3500 and 4500 at levels 8, 13,
            // 15, 18, 22 and 24.
            SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(1000, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 9)
        {
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(60, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 10)
        {
            // Level 10 sets three unlocked areas, and level 11 sets two slots.
            SaveStateManager.instance.SetAmountOfUnlockedWoodcuttingAreas(3, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 11)
        {
            SaveStateManager.instance.SaveWoodcuttingSystemSlotsUnlocked(2, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 12)
        {
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(90, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 13)
        {
            SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(1500, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 14)
        {
            SaveStateManager.instance.SetWoodcuttingSystemExtraMaterialChance(0.35f, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 15)
        {
            SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(2000, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 16)
        {
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(130, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 17)
        {
            SaveStateManager.instance.SetWoodcuttingSystemExtraMaterialChance(0.4f, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 18)
        {
            SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(2500, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 19)
        {
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(170, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 20)
        {
            SaveStateManager.instance.SetWoodcuttingSystemExtraMaterialChance(0.45f, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 21)
        {
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(220, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 22)
        {
            SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(3500, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 23)
        {
            SaveStateManager.instance.SetWoodcuttingSystemAmountPerRun(270, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 24)
        {
            SaveStateManager.instance.SetWoodcuttingSystemMaxAmount(4500, false);
            woodcuttingSystemSubMenu.SetNewContentUnlocked();
            return;
        }

        if (currentBuildingLevel == 25)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.CriticalChance, 0.02f);
            return;
        }
    }

    public override void CheckTutorials()
    {
        base.CheckTutorials();

        // Both checks can pass in one call, so at level 3 or higher both unseen tutorials open
        // together.
        if (currentBuildingLevel >= 1)
        {
            if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.SecretExits))
            {
                villageManager.OpenTutorial(secretExitsTutorialPrefab);
                SaveStateManager.instance.SetTutorialStatus(TutorialTypes.SecretExits, true);
            }
        }

        if (currentBuildingLevel >= 3)
        {
            if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.Woodgathering))
            {
                villageManager.OpenTutorial(woodgatheringSystemTutorialPrefab);
                SaveStateManager.instance.SetTutorialStatus(TutorialTypes.Woodgathering, true);
            }
        }
    }

    public override void UpgradeAnimationFinished()
    {
        base.UpgradeAnimationFinished();

        // Opens the tutorial for the level just reached and marks it seen, so CheckTutorials will
        // not repeat it.
        if(currentBuildingLevel == 1)
        {
            villageManager.OpenTutorial(secretExitsTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.SecretExits, true);
            return;
        }

        if (currentBuildingLevel == 3)
        {
            villageManager.OpenTutorial(woodgatheringSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.Woodgathering, true);
            return;
        }
    }

    private void DefineSubMenu()
    {
        if (SaveStateManager.instance.IsWoodcuttingSystemUnlocked() == true)
        {
            buildingSubMenu = woodcuttingSystemSubMenu;
            woodcuttingSystemSubMenu.InitializeGatheringSystemMenu();
        }
    }
}
