using UnityEngine;
using UnityEngine.InputSystem;

public class CarrodrillWeapon : CropWeapon
{
    #region Weapon Parameters
    public GameObject chargeAttackEffectPrefab;
    public float effectDuration; //The duration of the extra attacks

    //Prowess of the carrot's effet
    public float dashDuration;
    public float dashSpeed;
    public float chargeSpeed;
    public StatBuff attackSpeedBuff;

    //Attack variables
    private float attackSizeMultiplier = 1.0f;
    private int dashAmount = 1;
    private int currentAttackNumber; //What attack number the character is performing, so it can fire the correct cooldown
    private bool givesBuffAtTheEnd;
    private float timeToStartCharge = 0.2f;
    private float chargeElapsedTime;
    private float timeToSpendUse = 1.0f;
    private bool isCharging;
    private bool isTryingToCharge;
    private float criticalHitBonus;
    private GameObject currentChargeEffect;
    private int amountOfHits = 3;
    private bool shouldShotThrust;
    private float damageBonusPerHit;
    private bool isDashInactive;

    //Control number of dashes
    private int currentNumberOfDashes;
    #endregion
    #region Weapon Methods
    public override int GetWeaponID()
    {
        return plantingSkillID;
    }

    /// <summary>
    /// Levels stack: level 5 gets every bonus from levels 2 to 5. Example: uses +6, hits 3 to 5,
    /// crit bonus 0.3.
    /// </summary>
    public override void DefineParameters(int currentCropLevel)
    {
        //Define current level
        weaponLevel = currentCropLevel;
        farmer = StageManager.instance.player as Farmer;

        //Special effects, adds extra hit and more critical hit
        if (weaponLevel > 1)
        {
            //Add more uses, so that the effect can be stronger
            weaponUses += 3;

            criticalHitBonus = 0.15f;
        }

        //Special effects
        if (weaponLevel > 2)
        {
            //Adds one more hit
            amountOfHits += 2;
            criticalHitBonus = 0.3f;
        }

        if (weaponLevel > 3)
        {
            //Add more uses, so that the effect can be stronger
            weaponUses += 3;
            givesBuffAtTheEnd = true;
            // Copied before changing it, so edits do not touch the shared buff asset.
            attackSpeedBuff = Object.Instantiate(attackSpeedBuff);
            attackSpeedBuff.hasDuration = true;
            attackSpeedBuff.effectStrength = 0.3f;
            attackSpeedBuff.effectDuration = 15.0f;
        }

        if (weaponLevel > 4)
        {
            //Increase its weapon size, range and added one dash
            attackSizeMultiplier = 1.5f;
            dashAmount++;

            shouldShotThrust = true;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        //No charging effect happens if it is the second, third hit of the attack and beyond the two first attacks 8since the farmer increased it.
        if (currentAttackNumber > 1)
        {
            // The dash and pillar deal damage for all hits at once. Example: 20 damage with 5 hits
            // gives 100.
            int damage = weaponDamage * amountOfHits;

            if (isDashInactive)
            {
                PerformNormalAttack();

                farmer.SpawnPumpkinAegisCarrodrillEnergyPillar(damage);
            }
            else
            {
                farmer.InitiateCarrodrillDash(dashDuration, direction, damage, 0, weaponHitEffect, dashSpeed, criticalHitBonus, shouldShotThrust, effectDuration, attackSizeMultiplier, damageBonusPerHit);
            }

            //If it hits the dash amount, it can stop dashing and start to attack 
            currentNumberOfDashes++;
            // With one dash the sequence resets after every dash. With more dashes it resets once
            // the count reaches dashAmount.
            if (dashAmount > 1)
            {
                if (currentNumberOfDashes >= dashAmount)
                {
                    currentAttackNumber = 0;
                    currentNumberOfDashes = 0;
                }
            }
            else
            {
                currentNumberOfDashes = 0;
                currentAttackNumber = 0;
            }
        }
        else
        {
            PerformNormalAttack();
            currentAttackNumber++;
        }

        //Make the player consume uses
        DecreaseAmountOfUses(1);

        //Tell Food reaction manager that the player attacked
        FoodSystemManager.instance.ReactToWeaponAttack();

        //Start cooldown
        isInCooldown = true;
    }

    protected void PerformNormalAttack()
    {
        farmer.GetComponent<Animator>().Play("Attack");

        //Create attack effect
        GameObject currentWeaponEffect = Instantiate(weaponEffect, characterTransform.position, Quaternion.identity);
        // Longer effect for extra hits. Example: 5 hits gives 0.8 + 2 * 0.15 = 1.1 seconds.
        effectDuration = 0.8f + ((amountOfHits - 3) * 0.15f);

        currentWeaponEffect.GetComponent<CarrodrillEffect>().DefineParameters(effectDuration, characterTransform, weaponDamage, weaponKnockback, characterStats.critChance + criticalHitBonus, weaponHitEffect, shouldHitEffectRotate, attackSizeMultiplier, hasShieldEquiped, false, Vector3.zero, damageBonusPerHit);

        //Add status effects
        for (int i = 0; i < statusEffects.Count; i++)
        {
            // Status lists and their chance lists are read with the same index, so they must be
            // the same length.
            currentWeaponEffect.GetComponent<CarrodrillEffect>().damageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
        }

        //Add others after damage effects
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            currentWeaponEffect.GetComponent<CarrodrillEffect>().damageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }
    }
    #endregion


    #region Utility Methods
    public override string GetWeaponDescription()
    {
        return base.GetWeaponDescription();
    }

    public override void DecreaseAmountOfUses(int amount)
    {
        base.DecreaseAmountOfUses(amount);

        //If it is empty after a hit, give the bonus
        if (weaponUses == 0 && givesBuffAtTheEnd)
        {
            farmer.ApplyStatusEffect(attackSpeedBuff);
        }
    }

    public override void EquipPumpkinAegis()
    {
        base.EquipPumpkinAegis();
    }

    public override void RemovePumpkinAegis()
    {
        base.RemovePumpkinAegis();
    }

    public void SetDamageBonusPerHit(float bonus)
    {
        damageBonusPerHit = bonus;
    }

    public void DeactivateDashes()
    {
        isDashInactive = true;
    }

    public void AddExtraDash()
    {
        // Extra dash also adds one use but lowers weapon damage by 0.15.
        dashAmount++;
        weaponUses++;
        DecreaseWeaponDamage(0.15f);
    }

    public void IncreaseNumberOfHits(int hits)
    {
        amountOfHits += hits;
    }
    #endregion
}
