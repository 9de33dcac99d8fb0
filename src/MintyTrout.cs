using UnityEngine;

public class MintyTrout : FoodRecipe
{
    /*
    * Attacks have a X% chance to Freeze enemy
    */

    public FreezeDebuff freezeDebuff;
    public float freezeChance;

    public override void ApplyFoodEffectToWeapon(Weapon weapon)
    {
        // The weapon gets a copy of the freeze debuff, applied with freezeChance.
        weapon.AddStatusEffect(Instantiate(freezeDebuff), freezeChance, false);
    }
}
