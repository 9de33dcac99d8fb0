/*
 * Runs the village farm building. On start it reads its saved level, blocks selection when that
 * level is negative, picks an animation state from the level's band and wires up the farming
 * submenu once the farming system is unlocked. Each upgrade applies one fixed reward for the level
 * just reached, writes it through SaveStateManager, and flags the submenu so that its next
 * initialization rereads the saved values. currentBuildingLevel is the state every method reads,
 * and it is filled either by LoadLevel or by the base upgrade.
 */
using UnityEngine;

public class Farm : VillageBuilding
{

    /// <summary>
    /// LoadLevel switches this collider off, together with setting cannotBeSelected, when the saved
    /// level is negative.
    /// </summary>
    public BoxCollider2D selectorBox;

    public GameObject farmingSystemTutorialPrefab;

    /// <summary>
    /// Becomes buildingSubMenu once farming is unlocked. Upgrade levels 3 to 23 flag it so that its
    /// next initialization reloads the texts and slots.
    /// </summary>
    public FarmingSystemMenu farmingSystemSubMenu;

    /// <summary>
    /// Order matters here, because LoadLevel must fill currentBuildingLevel before DefineAnimation
    /// reads it to choose a state.
    /// </summary>
    void Start()
    {

        LoadLevel();

        DefineAnimation();

        DefineSubMenu();

    }

    public override void LoadLevel()
    {

        currentBuildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingInfo.buildingType);

        // A negative saved level makes the building unselectable in two ways at once: the collider
        // is turned off and the cannotBeSelected flag is set.
        if (currentBuildingLevel < 0)
        {

            selectorBox.enabled = false;

            cannotBeSelected = true;

        }

    }

    public override void DefineAnimation()
    {

        // Maps the level onto bands of five. For example, level 7 fails the 1–4 test and matches
        // 5–9, so Level5 plays, and any level of 25 or more plays Level25.
        if (currentBuildingLevel < 0)
        {

            animator.Play("Level-1");

        }
        else if (currentBuildingLevel == 0)
        {

            animator.Play("Level0");

        }
        else if (currentBuildingLevel >= 1 && currentBuildingLevel <= 4)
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
        // The base upgrade runs first. The checks below compare against currentBuildingLevel as it
        // stands after that call, so each branch grants the reward for the level just reached.
        base.UpgradeBuilding();

        // Level 1 unlocks the Farmer character, grants its achievement and discovers letter 10. It
        // then has the village manager check for new mail.
        if (currentBuildingLevel == 1)
        {

            SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Farmer);

            SteamStatsManager.instance.EarnUnlockedCharacterAchievement(CharacterClass.Farmer);

            SaveStateManager.instance.DiscoverLetter(10);

            villageManager.CheckNewMail();

        }
        else if(currentBuildingLevel == 2)
        {

            // Unlocking must come before DefineSubMenu, which assigns and initializes the farming
            // submenu only when IsFarmingSystemUnlocked reports true. This order lets the submenu
            // work right after the upgrade rather than only after the next Start.
            SaveStateManager.instance.UnlockFarmingSystem();

            DefineSubMenu();

            SaveStateManager.instance.DiscoverLetter(17);

            villageManager.CheckNewMail();

        }
        else if(currentBuildingLevel == 3)
        {

            // From level 3 on, each level changes one farming value and marks the submenu for a
            // refresh. Amount per run climbs 40, 70, 110, 150, 200, 250, 300, 350, and the max
            // amount climbs 1000, 1500, 2000, 2500, 3000, 4000, 5000.
            SaveStateManager.instance.SetFarmingSystemAmountPerRun(40);

            farmingSystemSubMenu.SetNewContentUnlocked();


        }
        else if (currentBuildingLevel == 4)
        {

            SaveStateManager.instance.SetFarmingSystemMaxAmount(1000);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 5)
        {

            SaveStateManager.instance.SetFarmingSystemAmountPerRun(70);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 6)
        {

            SaveStateManager.instance.SetFarmingSystemMaxAmount(1500);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 7)
        {

            // The crop count is set to 7 here and to 10 at level 13.
            SaveStateManager.instance.SetAmountOfUnlockedCrops(7);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 8)
        {

            SaveStateManager.instance.SetFarmingSystemAmountPerRun(110);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 9)
        {

            // The second farming slot opens at level 9 and the third at level 23. The menu loads
            // the slot count into amountOfSlotsUnlocked when it initializes or refreshes.
            SaveStateManager.instance.SaveFarmingSystemSlotsUnlocked(2);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 10)
        {

            SaveStateManager.instance.SetFarmingSystemMaxAmount(2000);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 11)
        {

            SaveStateManager.instance.SetFarmingSystemAmountPerRun(150);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 12)
        {

            SaveStateManager.instance.SetFarmingSystemMaxAmount(2500);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 13)
        {

            SaveStateManager.instance.SetAmountOfUnlockedCrops(10);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 14)
        {

            SaveStateManager.instance.SetFarmingSystemAmountPerRun(200);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 15)
        {

            SaveStateManager.instance.SetFarmingSystemMaxAmount(3000);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 16)
        {

            SaveStateManager.instance.SetFarmingSystemAmountPerRun(250);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 17)
        {

            SaveStateManager.instance.SetFarmingSystemMaxAmount(4000);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 18)
        {

            // The double chance is a fraction, 0.1 here and 0.15 at level 21.
            // GatherMaterialsAfterRun compares a random 0–1 roll against it, and the menu shows it
            // as 10% and 15%.
            SaveStateManager.instance.SetFarmingSystemDoubleChance(0.1f);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 19)
        {

            SaveStateManager.instance.SetFarmingSystemAmountPerRun(300);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 20)
        {

            SaveStateManager.instance.SetFarmingSystemMaxAmount(5000);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 21)
        {

            SaveStateManager.instance.SetFarmingSystemDoubleChance(0.15f);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 22)
        {

            SaveStateManager.instance.SetFarmingSystemAmountPerRun(350);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }
        else if (currentBuildingLevel == 23)
        {

            // Level 23 is the last level with a reward. Higher levels match no branch, so only the
            // base upgrade applies.
            SaveStateManager.instance.SaveFarmingSystemSlotsUnlocked(3);

            farmingSystemSubMenu.SetNewContentUnlocked();

        }

    }

    public override void UpgradeAnimationFinished()
    {

        base.UpgradeAnimationFinished();

    }

    /// <summary>
    /// Called from Start and after the level 2 upgrade. Until the farming system is unlocked,
    /// buildingSubMenu is left as it was and the farming submenu is not initialized.
    /// </summary>
    private void DefineSubMenu()
    {

        if (SaveStateManager.instance.IsFarmingSystemUnlocked())
        {

            buildingSubMenu = farmingSystemSubMenu;

            farmingSystemSubMenu.InitializeGatheringSystemMenu();

        }

    }

}
