/*
 * Crop weapon that spawns a soothing sage effect on the farmer, with size and wave count set by
 * the crop level.
 */
using UnityEngine;

public class SoothingSageWeapon : CropWeapon
{
    private int amountOfWaves = 1;
    private float sizeMultiplier = 1.2f;

    /// <summary>
    /// Thresholds stack: level 1 keeps size 1.2 and 1 wave, level 3 gives 1.5 and 2 waves, level 5
    /// and above gives 2.0 and 3 waves.
    /// </summary>
    public override void DefineParameters(int currentCropLevel)
    {
        weaponLevel = currentCropLevel;
        farmer = StageManager.instance.player as Farmer;

        if (weaponLevel > 1)
        {
            sizeMultiplier = 1.5f;
        }

        if (weaponLevel > 2)
        {
            amountOfWaves = 2;
        }
        if (weaponLevel > 3)
        {
            sizeMultiplier = 2.0f;
        }
        if (weaponLevel > 4)
        {
            amountOfWaves = 3;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        farmer.GetComponent<Animator>().Play("Attack");

        GameObject skillObj = Instantiate(weaponEffect, characterTransform.transform.position, Quaternion.identity);
        // Parenting keeps the effect on the character as it moves.
        skillObj.transform.parent = characterTransform.transform;
        SoothingSageEffect soothingSageEffect = skillObj.GetComponent<SoothingSageEffect>();
        soothingSageEffect.DefineParameters(weaponDamage, weaponKnockback, characterStats.critChance, amountOfWaves);
        soothingSageEffect.SetStatusEffects(statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);
        // The multiplier scales the spawned object's existing scale after setup.
        skillObj.transform.localScale *= sizeMultiplier;
        // Each attack consumes one use and starts the cooldown.
        DecreaseAmountOfUses(1);
        FoodSystemManager.instance.ReactToWeaponAttack();
        isInCooldown = true;
    }

}
