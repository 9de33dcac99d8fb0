using System.Collections.Generic;
using UnityEngine;

public class AnchorBlessingStatue : BlessingStatue
{
    public float floatingRestaurantChanceIncrease;

    /// <summary>
    /// Adds the bonus to every FloatingRestaurant entry in the list, in place.
    /// </summary>
    public override void ApplyBlessingToSpecificShipMerchantChance(List<ShipMerchantInfo> merchantInfo)
    {
        for (int i = 0; i < merchantInfo.Count; i++)
        {
            if (merchantInfo[i].merchantType == ShipMerchantType.FloatingRestaurant)
            {
                merchantInfo[i].encounterChance += floatingRestaurantChanceIncrease;
            }
        }
    }
}
