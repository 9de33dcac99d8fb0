/*
 * Village building whose saved level decides whether it can be selected, which animation plays and
 * whether the elixir sub menu exists. Start runs LoadLevel before the other two steps because both
 * depend on the loaded state. Upgrades to levels 1 and 2 unlock content, and the elixir tutorial
 * is shown once, tracked through its saved status.
 */
using UnityEngine;

public class Laboratory : VillageBuilding
{
    public GameObject elixirSystemTutorialPrefab;

    public ElixirSystemMenu elixirSystemSubMenu;

    public BoxCollider2D selectorBox;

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
        // A negative level plays "Level-1", 0 plays "Level0", and every positive level plays
        // "Level1".
        if(currentBuildingLevel < 0)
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
        // The level checks below read currentBuildingLevel after the base upgrade runs.
        base.UpgradeBuilding();

        if(currentBuildingLevel == 1)
        {
            SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Alchemist);
            SteamStatsManager.instance.EarnUnlockedCharacterAchievement(CharacterClass.Alchemist);

            SaveStateManager.instance.DiscoverLetter(23);
            SaveStateManager.instance.DiscoverNews(14);
            villageManager.CheckNewMail();

            return;
        }

        if (currentBuildingLevel == 2)
        {
            // The system is unlocked before DefineSubMenu, because DefineSubMenu reads that saved
            // flag to attach the menu.
            SaveStateManager.instance.UnlockElixirSystem();

            SaveStateManager.instance.DiscoverLetter(24);
            SaveStateManager.instance.DiscoverElixir(0);
            SaveStateManager.instance.DiscoverElixir(1);
            SaveStateManager.instance.DiscoverElixir(2);
            DefineSubMenu();
            elixirSystemSubMenu.SetNewContentUnlocked();
            villageManager.CheckNewMail();

            return;
        }
    }

    public override void CheckTutorials()
    {
        base.CheckTutorials();

        if (currentBuildingLevel >= 2)
        {
            if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.ElixirSystem))
            {
                villageManager.OpenTutorial(elixirSystemTutorialPrefab);
                SaveStateManager.instance.SetTutorialStatus(TutorialTypes.ElixirSystem, true);
            }
        }
    }

    public override void UpgradeAnimationFinished()
    {
        base.UpgradeAnimationFinished();

        // Shows the tutorial directly and marks it seen, so CheckTutorials will not show it again.
        if(currentBuildingLevel == 2)
        {
            villageManager.OpenTutorial(elixirSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.ElixirSystem, true);
        }
    }

    public void SetNewRecipeDiscovered()
    {
        elixirSystemSubMenu.SetNewContentUnlocked();
    }

    private void DefineSubMenu()
    {
        if (SaveStateManager.instance.IsElixirSystemUnlocked())
        {
            buildingSubMenu = elixirSystemSubMenu;
            elixirSystemSubMenu.InitializeElixirSystemMenu();
        }
    }
}
