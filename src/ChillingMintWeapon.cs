/*
 * Configures a crop weapon whose level unlocks longer duration, more rings and faster pulses. Each
 * attack spawns a ring effect parented to the character. It passes the effect its settings first
 * and its status effects second, because the second step depends on the ring count set by the
 * first. The attack then consumes one use and starts cooldown.
 */
using UnityEngine;

public class ChillingMintWeapon : CropWeapon
{
    //Weapon parameters
    public float duration;
    public float timeBetweenAttacks;
    //Upgrade parameters
    private int amountOfWaves = 1;
    private float extraFreezingChance;

    #region Weapon Methods
    public override void DefineParameters(int currentCropLevel)
    {
        //Define current level
        weaponLevel = currentCropLevel;
        // The cast yields null if the player is not a Farmer.
        farmer = StageManager.instance.player as Farmer;

        //Special effects
        if (weaponLevel > 1)
        {
            // This adds to the serialized field itself, so every call raises the duration by
            // another second.
            duration++;
        }

        //Special effects
        if (weaponLevel > 2)
        {
            amountOfWaves = 2;
        }

        if (weaponLevel > 3)
        {
            duration++;
        }

        //Special effects
        if (weaponLevel > 4)
        {
            amountOfWaves = 3;
            // At level 5 or above, with a starting duration of 3 and interval of 1, the effect
            // lasts 5 s with 3 rings pulsing every 0.5 s.
            timeBetweenAttacks = timeBetweenAttacks * 0.5f;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        //Create attack effect
        farmer.GetComponent<Animator>().Play("Attack");
        ChillingMintEffect skillEffect = Instantiate(weaponEffect, characterTransform.transform.position, Quaternion.identity).GetComponent<ChillingMintEffect>();
        // Parenting makes the rings follow the character while they last.
        skillEffect.transform.parent = characterTransform.transform;
        skillEffect.DefineParameters(weaponDamage, weaponKnockback, characterStats.critChance, amountOfWaves, timeBetweenAttacks, duration, extraFreezingChance);
        // Must follow DefineParameters, which sets the ring count this call loops over.
        skillEffect.SetStatusEffects(statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);

        //Tell Food reaction manager that the player attacked
        FoodSystemManager.instance.ReactToWeaponAttack();

        //Make the player consume uses
        DecreaseAmountOfUses(1);

        //Start cooldown
        isInCooldown = true;
    }
    #endregion
    #region Mastery Methods
    public void IncreaseFreezingChance(float chance)
    {
        // Replaces the previous extra chance rather than adding to it.
        extraFreezingChance = chance;
    }
    #endregion
    #region Planting Prowess Methods
    public void DecreaseTimeBetweenHits(float amount)
    {
        // Cuts the pulse interval; going to 0 or below makes the colliders toggle every frame.
        timeBetweenAttacks -= amount;
    }
    #endregion
}
