/*
 * A Farmer crop weapon with a three-step combo: two swipe effects, then a smash handled by the
 * Farmer, each costing one use and starting the cooldown. With a shield equipped, every attack is
 * a smash that costs two uses and leaves the combo step untouched. DefineParameters sets the level
 * perks, and DecreaseAmountOfUses grants a timed attack buff, and possibly a heal, when the last
 * use is spent. The public setters let other code add size, healing chance and stun chance on top.
 */
using UnityEngine;

public class BroccammerWeapon : CropWeapon
{
    public StatBuff weaponAttackBuff;

    /// <summary>
    /// Combo step: 0 and 1 are swipes, and 2 is the smash that resets it to 0.
    /// </summary>
    int currentAttackNumber;
    bool shouldThirdAttackStun;
    bool givesBuffAtTheEnd;
    bool shouldSpawnExtraImpacts;
    float sizeMultiplier = 1f;
    float healingChanceWhenEaten;
    float stunChanceOnNormalAttack;

    /// <summary>
    /// Perks stack by level. Level 4, for example, adds 6 uses, raises the size to 2.0 and enables
    /// the third-attack stun and the end buff; level 5 adds extra smash impacts.
    /// </summary>
    public override void DefineParameters(int currentCropLevel)
    {

        weaponLevel = currentCropLevel;
        farmer = StageManager.instance.player as Farmer;

        if (weaponLevel > 1)
        {
            weaponUses += 3;
            sizeMultiplier += 0.5f;
        }
        if (weaponLevel > 2)
        {
            shouldThirdAttackStun = true;

            givesBuffAtTheEnd = true;
            // Copied so the strength and duration set here stay on this weapon's buff.
            weaponAttackBuff = Instantiate(weaponAttackBuff);
            weaponAttackBuff.hasDuration = true;
            weaponAttackBuff.effectStrength = 0.3f;
            weaponAttackBuff.effectDuration = 15f;
        }
        if (weaponLevel > 3)
        {
            weaponUses += 3;
            sizeMultiplier += 0.5f;
        }
        if (weaponLevel > 4)
        {
            shouldSpawnExtraImpacts = true;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        // The shield smash counts as two attacks for the food system and two uses. It returns
        // early, so the combo step and the single use below are skipped.
        if (hasShieldEquiped)
        {
            farmer.InitiateBroccammerSmash(weaponDamage, weaponKnockback, weaponHitEffect, shouldThirdAttackStun, sizeMultiplier, shouldSpawnExtraImpacts);
            FoodSystemManager.instance.ReactToWeaponAttack();
            FoodSystemManager.instance.ReactToWeaponAttack();
            DecreaseAmountOfUses(2);
            isInCooldown = true;
            return;
        }

        FoodSystemManager.instance.ReactToWeaponAttack();

        if (currentAttackNumber == 0)
        {
            farmer.GetComponent<Animator>().Play("Attack");

            // The swipe is parented to the character so it moves with them during the animation.
            GameObject _weaponEffect = Instantiate(weaponEffect, position, Quaternion.identity);

            _weaponEffect.transform.parent = characterTransform;
            _weaponEffect.GetComponent<BroccammerEffect>().DefineParameters(currentAttackNumber, weaponDamage, weaponKnockback, characterStats.critChance, weaponHitEffect, stunChanceOnNormalAttack);

            // statusEffects and chancesToApplyStatus are read by the same index, so the chance
            // list must be at least as long; the same holds for the after-damage pair.
            for (int i = 0; i < statusEffects.Count; i++)
            {
                _weaponEffect.GetComponent<BroccammerEffect>().damageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
            }

            for (int i = 0; i < afterDamageStatusEffects.Count; i++)
            {
                _weaponEffect.GetComponent<BroccammerEffect>().damageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
            }

            // Atan2 in degrees aims the swipe: a direction of (1, 1) gives 45°.
            _weaponEffect.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
            // Multiplies the prefab scale, so a multiplier of 2 doubles the swipe's size.
            _weaponEffect.transform.localScale *= sizeMultiplier;

            currentAttackNumber++;

        }
        else if (currentAttackNumber == 1)
        {
            // Same as step 0, but with the second attack animation and Swipe1.
            farmer.GetComponent<Animator>().Play("BroccammerAttack2");

            GameObject _weaponEffect = Instantiate(weaponEffect, position, Quaternion.identity);

            _weaponEffect.transform.parent = characterTransform;
            _weaponEffect.GetComponent<BroccammerEffect>().DefineParameters(currentAttackNumber, weaponDamage, weaponKnockback, characterStats.critChance, weaponHitEffect, stunChanceOnNormalAttack);

            for (int i = 0; i < statusEffects.Count; i++)
            {
                _weaponEffect.GetComponent<BroccammerEffect>().damageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
            }

            for (int i = 0; i < afterDamageStatusEffects.Count; i++)
            {
                _weaponEffect.GetComponent<BroccammerEffect>().damageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
            }

            _weaponEffect.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
            _weaponEffect.transform.localScale *= sizeMultiplier;

            currentAttackNumber++;
        }
        else if (currentAttackNumber > 1)
        {
            // The third step hands the attack to the Farmer's smash, passing the stun flag and the
            // size.
            farmer.InitiateBroccammerSmash(weaponDamage, weaponKnockback, weaponHitEffect, shouldThirdAttackStun, sizeMultiplier, shouldSpawnExtraImpacts);

            currentAttackNumber = 0;
        }

        // Reached by every non-shield attack, whatever the combo step.
        DecreaseAmountOfUses(1);

        isInCooldown = true;
    }

    public override void DecreaseAmountOfUses(int amount)
    {
        base.DecreaseAmountOfUses(amount);

        // Triggers only when the uses land exactly on 0 and the weapon is level 3 or higher.
        if (weaponUses == 0 && givesBuffAtTheEnd)
        {
            farmer.ApplyStatusEffect(weaponAttackBuff);
            if (healingChanceWhenEaten > 0f)
            {
                // A chance of 0.4 heals one point on about 40 percent of finished weapons.
                if (UnityEngine.Random.Range(0f, 1f) <= healingChanceWhenEaten)
                {
                    farmer.HealCharacter(1);
                }
            }
        }
    }

    /// <summary>
    /// Adds to the multiplier, on top of the level bonuses from DefineParameters.
    /// </summary>
    public void IncreaseSizeMultiplier(float _sizeMultiplier)
    {
        sizeMultiplier += _sizeMultiplier;
    }
    public void SetHealingChanceWhenEaten(float healingChance)
    {
        healingChanceWhenEaten = healingChance;
    }
    /// <summary>
    /// Accumulates; any value above 0 makes every swipe carry a fresh stun copy.
    /// </summary>
    public void IncreaseStunChanceOnNormalAttack(float chance)
    {
        stunChanceOnNormalAttack += chance;
    }
}
