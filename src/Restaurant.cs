/*
 * Handles a restaurant building whose upgrades grant one reward per level: attack speed or max
 * health buffs, the food system unlock, recipe discoveries, extra food slots and a rising healing
 * drop chance. Start loads the saved level, picks the animation for its level band and attaches
 * the food submenu if the system is already unlocked. The food tutorial opens either after the
 * upgrade animation into level 3 or from CheckTutorials for a save at level 3 or above that hasn't
 * seen it. DefineSubMenu runs again at level 3, because the submenu is only attached once the
 * system is unlocked.
 */
using UnityEngine;

public class Restaurant : VillageBuilding
{
    public GameObject foodSystemTutorialPrefab;

    public FoodSystemMenu foodSystemSubMenu;

    private void Start()
    {
        LoadLevel();

        DefineAnimation();

        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // The animation changes every five levels: 0–4 plays "Level1", 5–9 "Level5", 10–14
        // "Level10", 15–19 "Level15", 20–24 "Level20", 25 and above "Level25". A negative level
        // matches no branch and leaves the animator as it is.
        if (currentBuildingLevel >= 0 && currentBuildingLevel <= 4)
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
        // The branches below run after the base upgrade and key off the level it leaves in
        // currentBuildingLevel; only levels 1 to 24 have a reward here.
        base.UpgradeBuilding();

        if (currentBuildingLevel == 1)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 2)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaxHealth, 1);

        }
        else if (currentBuildingLevel == 3)
        {
            // The unlock is saved before DefineSubMenu, so its IsFoodSystemUnlocked check passes
            // and the submenu is attached and initialized within this same upgrade.
            SaveStateManager.instance.UnlockFoodSystem();
            SaveStateManager.instance.DiscoverRecipe(0);
            SaveStateManager.instance.DiscoverRecipe(1);
            DefineSubMenu();
            SaveStateManager.instance.DiscoverLetter(2);
            // CheckNewMail runs after DiscoverLetter, so the letter just saved is already there
            // when it checks.
            villageManager.CheckNewMail();
        }
        else if (currentBuildingLevel == 4)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 5)
        {
            SaveStateManager.instance.DiscoverRecipe(2);
            SaveStateManager.instance.DiscoverRecipe(3);
            // From level 5 on, each recipe discovery also flags new content on the submenu.
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 6)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 7)
        {
            SaveStateManager.instance.DiscoverRecipe(4);
            SaveStateManager.instance.DiscoverRecipe(5);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 8)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaxHealth, 1);
        }
        else if (currentBuildingLevel == 9)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 10)
        {
            SaveStateManager.instance.DiscoverRecipe(6);
            SaveStateManager.instance.DiscoverRecipe(7);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 11)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 12)
        {
            SaveStateManager.instance.DiscoverRecipe(8);
            SaveStateManager.instance.DiscoverRecipe(9);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 13)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 14)
        {
            // Food slots rise to 2 here and to 3 at level 24.
            SaveStateManager.instance.SaveAmountOfUnlockedFoodSlots(2);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 15)
        {
            SaveStateManager.instance.DiscoverRecipe(10);
            SaveStateManager.instance.DiscoverRecipe(18);
            SaveStateManager.instance.DiscoverRecipe(19);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 16)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.MaxHealth, 1);
        }
        else if (currentBuildingLevel == 17)
        {
            // The healing drop chance rises over levels 17, 18 and 22: 0.0015, then 0.002, then
            // 0.0025.
            SaveStateManager.instance.SetHealingDropChance(0.0015f);
        }
        else if (currentBuildingLevel == 18)
        {
            SaveStateManager.instance.SetHealingDropChance(0.002f);
        }
        else if (currentBuildingLevel == 19)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 20)
        {
            SaveStateManager.instance.DiscoverRecipe(20);
            SaveStateManager.instance.DiscoverRecipe(21);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 21)
        {
            SaveStateManager.instance.SaveStatBuffInfo(StatName.AttackSpeed, 0.02f);
        }
        else if (currentBuildingLevel == 22)
        {
            SaveStateManager.instance.SetHealingDropChance(0.0025f);
        }
        else if (currentBuildingLevel == 23)
        {
            SaveStateManager.instance.DiscoverRecipe(23);
            SaveStateManager.instance.DiscoverRecipe(24);
            SaveStateManager.instance.DiscoverRecipe(25);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
        else if (currentBuildingLevel == 24)
        {
            SaveStateManager.instance.SaveAmountOfUnlockedFoodSlots(3);
            foodSystemSubMenu.SetNewContentUnlocked();
        }
    }

    public override void CheckTutorials()
    {
        base.CheckTutorials();

        // Catches saves already at level 3 or above whose food tutorial flag is unset; setting the
        // flag right after keeps the tutorial from opening again.
        if (currentBuildingLevel >= 3 && !SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.FoodSystem))
        {
            villageManager.OpenTutorial(foodSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.FoodSystem, true);
        }
    }

    public override void UpgradeAnimationFinished()
    {
        base.UpgradeAnimationFinished();

        // Only the upgrade that lands exactly on level 3 opens the tutorial here, and this path
        // doesn't consult IsTutorialAlreadySeen.
        if (currentBuildingLevel == 3)
        {
            villageManager.OpenTutorial(foodSystemTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.FoodSystem, true);
        }
    }

    public void SetNewRecipeDiscovered()
    {
        // Lets other code mark new content on the food submenu, apart from the upgrades above.
        foodSystemSubMenu.SetNewContentUnlocked();
    }

    void DefineSubMenu()
    {
        // Until the food system is unlocked, buildingSubMenu keeps whatever value the base class
        // gives it.
        if(SaveStateManager.instance.IsFoodSystemUnlocked())
        {
            buildingSubMenu = foodSystemSubMenu;
            foodSystemSubMenu.InitializeFoodSystemMenu();
        }
    }
}
