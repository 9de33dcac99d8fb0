/*
 * Handles a town square building whose upgrades unlock merchant types and raise the merchant
 * chance. Start loads the saved level, plays one animation per level up to 4, and picks a submenu
 * for the visiting merchant. When GameplayManager reports a visitor, DefineSubMenu chooses the
 * submenu for its type and shows the indicator. Otherwise it hides the indicator and leaves
 * buildingSubMenu as it is.
 */
using TMPro;
using UnityEngine;

public class TownSquare : VillageBuilding
{
    public MerchantIndicator merchantIndicator;

    public BuildingSubMenu merchantSubMenu, traderSubMenu, dealerSubMenu;

    private void Start()
    {
        LoadLevel();

        DefineAnimation();

        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // Levels 0 to 3 each have their own animation; level 4 and above all play "Level4".
        if (currentBuildingLevel == 0)
        {
            animator.Play("Level0");
        }
        else if (currentBuildingLevel == 1)
        {
            animator.Play("Level1");
        }
        else if(currentBuildingLevel == 2)
        {
            animator.Play("Level2");
        }
        else if (currentBuildingLevel == 3)
        {
            animator.Play("Level3");
        }
        else if (currentBuildingLevel >= 4)
        {
            animator.Play("Level4");
        }
    }

    public override void UpgradeBuilding()
    {
        base.UpgradeBuilding();

        if(currentBuildingLevel == 1)
        {
            // Level 1 unlocks the Merchant and level 2 the Trader; no branch in this method
            // unlocks the Dealer.
            SaveStateManager.instance.SaveUnlockedMerchant(MerchantType.Merchant);
        }
        else if (currentBuildingLevel == 2)
        {
            SaveStateManager.instance.SaveUnlockedMerchant(MerchantType.Trader);
        }
        else if (currentBuildingLevel == 3)
        {
            // The saved merchant chance is 0.35 at level 3 and 0.5 at level 4; levels above 4 get
            // no reward here.
            SaveStateManager.instance.SaveMerchantChance(0.35f);
        }
        else if (currentBuildingLevel == 4)
        {
            SaveStateManager.instance.SaveMerchantChance(0.5f);
        }
    }

    void DefineSubMenu()
    {
        // The submenu follows the type GameplayManager reports as visiting;
        // GetVisitingMerchantType is asked again for each comparison.
        if (GameplayManager.instance.IsMerchantVisiting())
        {
            if (GameplayManager.instance.GetVisitingMerchantType() == MerchantType.Merchant)
            {
                buildingSubMenu = merchantSubMenu;
            }
            else if(GameplayManager.instance.GetVisitingMerchantType() == MerchantType.Trader)
            {
                buildingSubMenu = traderSubMenu;
            }
            else if (GameplayManager.instance.GetVisitingMerchantType() == MerchantType.Dealer)
            {
                buildingSubMenu = dealerSubMenu;
            }
            else
            {
                // this shouldn't happen, but just in case
                buildingSubMenu = merchantSubMenu;
            }

            // The indicator is activated before DefineIndicator, so it is shown with the same
            // visiting type that chose the submenu.
            merchantIndicator.gameObject.SetActive(true);
            merchantIndicator.DefineIndicator(GameplayManager.instance.GetVisitingMerchantType());
        }
        else
        {
            // With no visitor, only the indicator is hidden; buildingSubMenu keeps its previous
            // value.
            merchantIndicator.gameObject.SetActive(false);
        }
    }
}
