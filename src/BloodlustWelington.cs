using UnityEngine;

public class BloodlustWelington : FoodRecipe
{
    /*
    * Attacks have a chance to Bleed enemies
    */ 

    public BleedingDebuff bleedingDebuff;
    public float bleedChance;

    public override void ApplyFoodEffectToWeapon(Weapon weapon)
    {
        // The weapon gets a fresh copy of the debuff asset rather than the asset itself.
        weapon.AddStatusEffect(Instantiate(bleedingDebuff), bleedChance, true);
    }
}
