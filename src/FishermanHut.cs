/*
 * Village building for fishing that plays a visual stage matching its level, hands out a reward on
 * each upgrade and switches its sub menu to the fishing system once that system is unlocked. Start
 * loads the saved level before it chooses the animation and the sub menu. UpgradeBuilding applies
 * the reward for the level reached, writing fishing settings to the save state and flagging the
 * fishing menu. UpgradeAnimationFinished then opens the tutorials tied to levels 1 and 3.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;

public class FishermanHut : VillageBuilding
{
    /// <summary>
    /// The two tutorial prefabs are opened after the level 1 and level 3 upgrade animations.
    /// fishingSystemSubMenu becomes the building's sub menu once fishing is unlocked.
    /// </summary>
    [Header("References")]
    public GameObject rodrigoFishingTutorialPrefab;
    public GameObject fishingSystemTutorialPrefab;
    public FishingSystemMenu fishingSystemSubMenu;

    private void Start()
    {
        // LoadLevel must come first: DefineAnimation reads currentBuildingLevel, and DefineSubMenu
        // only attaches the fishing menu if the save says fishing is unlocked.
        LoadLevel();
        DefineAnimation();
        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // Levels map to animation states in bands of five. Level 0 has its own state, levels 1 to
        // 4 share Level1, then 5–9 play Level5 and so on, with Level45 for 45 and above. Example:
        // level 17 falls in 15–19 and plays Level15. A negative level matches no branch and plays
        // nothing.
        if (currentBuildingLevel == 0)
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
        else if (currentBuildingLevel >=25 && currentBuildingLevel <= 29)
        {
            animator.Play("Level25");
        }
        else if (currentBuildingLevel >= 30 && currentBuildingLevel <= 34)
        {
            animator.Play("Level30");
        }
        else if (currentBuildingLevel >= 35 && currentBuildingLevel <= 39)
        {
            animator.Play("Level35");
        }
        else if (currentBuildingLevel >= 40 && currentBuildingLevel <= 44)
        {
            animator.Play("Level40");
        }
        else if (currentBuildingLevel >= 45)
        {
            animator.Play("Level45");
        }
    }

    public override void UpgradeBuilding()
    {
        // The checks below read currentBuildingLevel after the base upgrade, so each block is the
        // reward for the level just reached. Each level from 1 to 49 matches exactly one block.
        base.UpgradeBuilding();

        if (currentBuildingLevel == 1)
        {
            // Level 1 unlocks the fisherman character, with its achievement and a letter.
            // CheckNewMail is called after DiscoverLetter so the new letter is picked up.
            SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Fisherman);
            SteamStatsManager.instance.EarnUnlockedCharacterAchievement(CharacterClass.Fisherman);
            SaveStateManager.instance.DiscoverLetter(13); // fisherman unlocked
            villageManager.CheckNewMail();
        }
        if (currentBuildingLevel == 2)
        {
            // MaterialDropChance is saved with 0.02 at levels 2, 7, 11, 21, 30, 40 and 42, and
            // with 0.04 at level 49.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.02f);
        }
        if (currentBuildingLevel == 3)
        {
            // Level 3 unlocks the fishing system. DefineSubMenu runs right after it, so the hut's
            // sub menu becomes the fishing menu without waiting for the next Start.
            SaveStateManager.instance.UnlockFishingSystem();
            DefineSubMenu();
            SaveStateManager.instance.DiscoverLetter(14);
            villageManager.CheckNewMail();
        }
        if (currentBuildingLevel == 4)
        {
            // Unlocked fishing areas rise to 2 here, to 3 at level 10 and to 4 at level 45. From
            // here on, each fishing change is followed by SetNewContentUnlocked on the fishing
            // menu, whose InitializeGatheringSystemMenu re-reads its stats only when
            // newContentUnlocked is set.
            SaveStateManager.instance.SetAmountOfUnlockedFishingAreas(2, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 5)
        {
            // Amount gathered per run: 30 here, then 40, 50, 70, 100, 130, 160, 200, 240, 280,
            // 320, 360, 400, 450 and 500 at levels 8, 12, 16, 18, 20, 25, 29, 32, 34, 38, 39, 43,
            // 46 and 48.
            SaveStateManager.instance.SetFishingSystemAmountPerRun(30, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 6)
        {
            // Big fish chance: 0.30 here, then 0.35, 0.40, 0.45, 0.50 and 0.55 at levels 19, 24,
            // 27, 35 and 41.
            SaveStateManager.instance.SetFishingSystemBigFishChance(0.30f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 7)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.02f);
        }
        if (currentBuildingLevel == 8)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(40, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 9)
        {
            // Per-slot cap: 1000 here, then 1500, 2000, 2500, 3000, 3500, 4000, 5000 and 6000 at
            // levels 15, 17, 23, 26, 33, 37, 44 and 47.
            SaveStateManager.instance.SetFishingSystemMaxAmount(1000, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 10)
        {
            SaveStateManager.instance.SetAmountOfUnlockedFishingAreas(3, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 11)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.02f);
        }
        if (currentBuildingLevel == 12)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(50, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 13)
        {
            // Fishing slots rise to 2 here and to 3 at level 31.
            SaveStateManager.instance.SaveFishingSystemSlotsUnlocked(2, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 14)
        {
            // Giant fish chance: 0.15 here, then 0.2, 0.25 and 0.30 at levels 22, 28 and 36.
            SaveStateManager.instance.SetFishingSystemGiantFishChance(0.15f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 15)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(1500, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 16)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(70, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 17)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(2000, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 18)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(100, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 19)
        {
            SaveStateManager.instance.SetFishingSystemBigFishChance(0.35f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 20)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(130, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 21)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.02f);
        }
        if (currentBuildingLevel == 22)
        {
            SaveStateManager.instance.SetFishingSystemGiantFishChance(0.2f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 23)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(2500, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 24)
        {
            SaveStateManager.instance.SetFishingSystemBigFishChance(0.40f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 25)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(160, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 26)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(3000, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 27)
        {
            SaveStateManager.instance.SetFishingSystemBigFishChance(0.45f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 28)
        {
            SaveStateManager.instance.SetFishingSystemGiantFishChance(0.25f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 29)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(200, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 30)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.02f);
        }
        if (currentBuildingLevel == 31)
        {
            SaveStateManager.instance.SaveFishingSystemSlotsUnlocked(3, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 32)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(240, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 33)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(3500, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 34)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(280, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 35)
        {
            SaveStateManager.instance.SetFishingSystemBigFishChance(0.50f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 36)
        {
            SaveStateManager.instance.SetFishingSystemGiantFishChance(0.30f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 37)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(4000, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 38)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(320, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 39)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(360, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 40)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.02f);
        }
        if (currentBuildingLevel == 41)
        {
            SaveStateManager.instance.SetFishingSystemBigFishChance(0.55f, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 42)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.02f);
        }
        if (currentBuildingLevel == 43)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(400, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 44)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(5000, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 45)
        {
            SaveStateManager.instance.SetAmountOfUnlockedFishingAreas(4, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 46)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(450, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 47)
        {
            SaveStateManager.instance.SetFishingSystemMaxAmount(6000, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 48)
        {
            SaveStateManager.instance.SetFishingSystemAmountPerRun(500, false);
            fishingSystemSubMenu.SetNewContentUnlocked();
        }
        if (currentBuildingLevel == 49)
        {
            // This is the last scheduled reward. Levels above 49 match no block and grant nothing
            // beyond the base upgrade.
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaterialDropChance, 0.04f);
        }
    }

    public override void UpgradeAnimationFinished()
    {
        // Tutorials wait until the upgrade animation has finished. They match the unlocks granted
        // at levels 1 and 3, and each tutorial's status is saved as true when it opens.
        base.UpgradeAnimationFinished();

        if (currentBuildingLevel == 1)
        {
            villageManager.OpenTutorial(rodrigoFishingTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.RodrigoFishing, true);
        }
        if (currentBuildingLevel == 3)
        {
            villageManager.OpenTutorial(fishingSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.FishingSystem, true);
        }
    }

    private void DefineSubMenu()
    {
        // Does nothing while fishing is locked, leaving buildingSubMenu as it is.
        // InitializeGatheringSystemMenu does a full setup only on its first call; later calls
        // refresh only when new content was flagged.
        if (SaveStateManager.instance.IsFishingSystemUnlocked())
        {
            buildingSubMenu = fishingSystemSubMenu;
            fishingSystemSubMenu.InitializeGatheringSystemMenu();
        }
    }
}
