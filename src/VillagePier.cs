/*
 * Village pier building that picks its animation from its level and, when a ship merchant is
 * visiting, picks the submenu and indicator for that merchant. Start loads the level first, so the
 * animation choice sees the saved level. Reaching levels 1 and 2 unlocks the two merchant types in
 * the save, and level 3 saves a merchant chance of 0.35.
 */
using UnityEngine;

public class VillagePier : VillageBuilding
{
    public ShipMerchantIndicator merchantIndicator;
    public BuildingSubMenu floatingRestaurantSubMenu;
    public BuildingSubMenu fishTraderSubMenu;

    void Start()
    {
        LoadLevel();
        DefineAnimation();
        DefineSubMenu();
    }

    public override void DefineAnimation()
    {
        // Any level above 3 keeps the level 3 animation.
        if (currentBuildingLevel == 0)
        {
            animator.Play("Level0");
        }
        else if (currentBuildingLevel == 1)
        {
            animator.Play("Level1");
        }
        else if (currentBuildingLevel == 2)
        {
            animator.Play("Level2");
        }
        else if (currentBuildingLevel >= 3)
        {
            animator.Play("Level3");
        }
    }

    public override void UpgradeBuilding()
    {
        base.UpgradeBuilding();

        if (currentBuildingLevel == 1)
        {
            SaveStateManager.instance.SaveUnlockedShipMerchant(ShipMerchantType.FishTrader, false);
            SteamStatsManager.instance.EarnSpecificUpgradeBuildingAchievement("Pier", 1);
        }
        else if (currentBuildingLevel == 2)
        {
            SaveStateManager.instance.SaveUnlockedShipMerchant(ShipMerchantType.FloatingRestaurant, false);
        }
        else if (currentBuildingLevel == 3)
        {
            SaveStateManager.instance.SaveShipMerchantChance(0.35f, false);
        }
    }

    private void DefineSubMenu()
    {
        if (GameplayManager.instance.IsShipMerchantVisiting() == true)
        {
            switch (GameplayManager.instance.GetVisitingShipMerchantType())
            {
                case ShipMerchantType.FloatingRestaurant:
                    buildingSubMenu = floatingRestaurantSubMenu;
                    break;
                case ShipMerchantType.FishTrader:
                    buildingSubMenu = fishTraderSubMenu;
                    break;
                // Any other merchant type falls back to the floating restaurant submenu.
                default:
                    buildingSubMenu = floatingRestaurantSubMenu;
                    break;
            }

            // The indicator is shown only while a merchant is visiting, and it is set to that
            // merchant's type.
            merchantIndicator.gameObject.SetActive(true);
            merchantIndicator.DefineIndicator(GameplayManager.instance.GetVisitingShipMerchantType());
        }
        else
        {
            merchantIndicator.gameObject.SetActive(false);
        }
    }
}
