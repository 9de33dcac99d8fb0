/*
 * Raises the regular merchant encounter chance by a flat amount, then passes the raised value on
 * to the base class's adjustment.
 */
using UnityEngine;


public class AllureOfCommerceBlessingStatue : BlessingStatue
{
    public float merchantsChanceIncrease;

    public override float ApplyBlessingToMerchantChance(float chance)
    {
        chance += merchantsChanceIncrease;


        return base.ApplyBlessingToMerchantChance(chance);
    }
}
