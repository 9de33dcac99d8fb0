/*
 * Adds a flat bonus to the encounter chance of each FishTrader entry in the ship-merchant list,
 * changing the entries in place. Other merchant types keep their chances, and the base method is
 * not called.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AnglerBlessingStatue", menuName = "BlessingSystem/AnglerBlessingStatue")]
public class AnglerBlessingStatue : BlessingStatue
{
    public float fishTraderChanceIncrease;

    public override void ApplyBlessingToSpecificShipMerchantChance(List<ShipMerchantInfo> merchantInfo)
    {
        for (int i = 0; i < merchantInfo.Count; i++)
        {
            if (merchantInfo[i].merchantType == ShipMerchantType.FishTrader)
            {
                merchantInfo[i].encounterChance += fishTraderChanceIncrease;
            }
        }
    }
}
