/*
 * Raises the ship-merchant encounter chance by a flat amount, then hands the raised value to the
 * base class's adjustment.
 */
using UnityEngine;

public class SirenBlessingStatue : BlessingStatue
{
    public float merchantsChanceIncrease;

    public override float ApplyBlessingToShipMerchantChance(float chance)
    {
        chance += merchantsChanceIncrease;


        return base.ApplyBlessingToShipMerchantChance(chance);
    }
}
