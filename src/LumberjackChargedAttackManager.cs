/*
 * Charged axe attack for the lumberjack. StartCharging begins a charge, ProcessAttack advances it
 * each tick, and PerformAttack swings toward the crosshair or mouse with the charge level reached.
 * Each level gained spawns a charge burst that only deals damage at weapon level 4 or higher, and
 * at level 5 a charge can start straight at the top level. Iron will is applied at each charge
 * start and removed on reset and after the attack.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class LumberjackChargedAttackManager : CharacterChargedAttack
{
    public GameObject chargeBurstPrefab;

    public Lumberjack lumberjack;
    private Axe axe;

    public override void Initialize(Camera _mainCamera, CharacterStatus status, CharacterStats stats, Animator _animator, Transform _crosshair, CharacterSkillManager skillManager, CharacterStatusEffectManager statusEffectManager)
    {
        base.Initialize(_mainCamera, status, stats, _animator, _crosshair, skillManager, statusEffectManager);
        axe = currentWeapon as Axe;
    }

    protected override void StartCharging()
    {
        // Any blocking state, including the lumberjack charging a skill, cancels the start and
        // leaves charge state untouched.
        if (characterStatus.isLevelingUp || characterStatus.isGamePaused || characterStatus.isDashing || characterStatus.isDead ||
            characterStatus.isInSpecialAnimation || characterStatus.isEndingStage || characterStatus.isStunned || lumberjack.isChargingSkill)
        {
            return;
        }

        if (currentWeapon.IsWeaponOnCooldown())
        {
            return;
        }

        // Iron will is granted before the level checks, so it also covers the instant max charge.
        lumberjack.ApplyIronWill();

        if (currentWeapon.weaponLevel >= 5)
        {
            // At weapon level 5 or above there is a 15% chance that the charge jumps straight to
            // level 3. A damaging burst then spawns slightly above the character, and the
            // indicator is not shown.
            if (Random.Range(0f, 1f) <= 0.15f)
            {
                currentChargeLevel = 3; // Sets it to max charge
                isCharging = true;
                chargeElapsedTime = 0f;
                animator.SetFloat("isCharging", 1);
                animator.SetFloat("chargeLevel", currentChargeLevel);

                soundEffectsManager.PlayLoopSound(chargingSoundPath);

                AxeChargeBurst chargeBurst = Instantiate(chargeBurstPrefab, new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), Quaternion.identity).GetComponent<AxeChargeBurst>();
                // Burst damage is weaponDamage × (3 + bonus) × 0.25, rounded up. For example,
                // damage 10 with bonus 1 gives ceil(10 × 4 × 0.25) = 10.
                float damageBonus = 3 + axe.GetChargeBurstDamageBonus();
                chargeBurst.DefineParameters(currentChargeLevel, Mathf.CeilToInt(currentWeapon.weaponDamage * damageBonus * 0.25f), axe.GetChargeBurstStunDurationBonus(), true);
                chargeBurst.transform.localScale *= axe.GetChargeBurstSizeMultiplier();

                return;
            }
            else
            {
                chargeIndicator.gameObject.SetActive(true);
                currentChargeLevel = 1;
                isCharging = true;
                chargeElapsedTime = 0f;
                animator.SetFloat("isCharging", 1);
                animator.SetFloat("chargeLevel", currentChargeLevel);

                soundEffectsManager.PlayLoopSound(chargingSoundPath);
            }
        }
        else
        {
            chargeIndicator.gameObject.SetActive(true);
            currentChargeLevel = 1;
            isCharging = true;
            chargeElapsedTime = 0f;
            animator.SetFloat("isCharging", 1);
            animator.SetFloat("chargeLevel", currentChargeLevel);

            soundEffectsManager.PlayLoopSound(chargingSoundPath);
        }
    }

    protected override void ProcessAttack()
    {
        // Leveling up and pausing freeze the charge where it is, while the other blocking states
        // cancel it through ResetCharge.
        if (characterStatus.isLevelingUp || characterStatus.isGamePaused)
        {
            return;
        }

        if (characterStatus.isDashing || characterStatus.isDead ||
            characterStatus.isInSpecialAnimation || characterStatus.isEndingStage || characterStatus.isStunned || lumberjack.isChargingSkill)
        {
            ResetCharge();
            return;
        }

        if (currentWeapon.IsWeaponOnCooldown())
        {
            return;
        }

        // Example: with maxAmountOfCharges 3 and chargingDelay 1, the level goes from 1 to 2 after
        // just over 1 s and to 3 after just over 2 s. Reaching the top hides the indicator and
        // stops the looping charge sound.
        if (currentChargeLevel < currentWeapon.maxAmountOfCharges)
        {
            chargeElapsedTime += Time.deltaTime;

            float scale = Mathf.Lerp(initialScale, 0, chargeElapsedTime / currentWeapon.chargingDelay);
            chargeIndicator.localScale = new Vector3(scale, scale, chargeIndicator.localScale.z);

            if (chargeElapsedTime > currentWeapon.chargingDelay)
            {
                chargeElapsedTime = 0f;

                currentChargeLevel++;
                if (currentChargeLevel == currentWeapon.maxAmountOfCharges)
                {
                    chargeIndicator.gameObject.SetActive(false);
                    soundEffectsManager.StopLoopSound();
                }
                else
                {
                    chargeIndicator.localScale = new Vector3(initialScale, initialScale, chargeIndicator.localScale.z);
                }

                // A burst spawns for every level gained. Below weapon level 4 it gets zero damage
                // and a false last argument, so only the stun-duration bonus applies.
                AxeChargeBurst chargeBurst = Instantiate(chargeBurstPrefab, transform.position, Quaternion.identity).GetComponent<AxeChargeBurst>();
                if (currentWeapon.weaponLevel >= 4)
                {
                    float damageBonus = 3 + axe.GetChargeBurstDamageBonus();
                    chargeBurst.DefineParameters(currentChargeLevel, Mathf.CeilToInt(currentWeapon.weaponDamage * damageBonus * 0.25f), axe.GetChargeBurstStunDurationBonus(), true);
                }
                else
                {
                    chargeBurst.DefineParameters(currentChargeLevel, 0, axe.GetChargeBurstStunDurationBonus(), false);
                }
                chargeBurst.transform.localScale *= axe.GetChargeBurstSizeMultiplier();
                animator.SetFloat("chargeLevel", currentChargeLevel);

            }
        }
        else
        {
            // At full charge the attack only fires by itself when auto attack is on; otherwise the
            // charge is held.
            chargeIndicator.gameObject.SetActive(false);
            if (isAutoAttackActivated)
            {
                PerformAttack();
            }
        }
    }

    public void IncreaseCharge()
    {
        // Setting the timer to the full delay pushes the next ProcessAttack step over the
        // threshold, which gains a level if the charge is still below the maximum.
        chargeElapsedTime = currentWeapon.chargingDelay;
    }

    protected override void ResetCharge()
    {
        base.ResetCharge();
        lumberjack.RemoveIronWill();
    }

    protected override void PerformAttack()
    {
        chargeIndicator.gameObject.SetActive(false);
        isCharging = false;

        Vector3 targetPosition;

        // Gamepad aim uses the crosshair and its parent's rotation. Mouse aim converts the cursor
        // to world space and takes the firing angle from atan2, in degrees.
        if (characterStatus.isBeingControlledByGamepad)
        {
            targetPosition = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
            firingPointHolder.transform.eulerAngles = new Vector3(0, 0, crosshair.transform.parent.localEulerAngles.z);
        }
        else
        {
            targetPosition = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
            firingPointHolder.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(targetPosition.y, targetPosition.x) * 180 / Mathf.PI);
        }

        // The holder's x scale copies the character's facing, so the attack is mirrored when the
        // character's x scale is -1.
        if (transform.localScale.x == -1)
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * (-1), firingPointHolder.localScale.y, 1f);
        }
        else
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * (1), firingPointHolder.localScale.y, 1f);
        }

        animator.SetFloat("isCharging", 0);
        animator.Play("Attack", 0, 0f);
        characterStatus.isAttacking = true;
        characterStatus.isUsingSkill = false;

        currentWeapon.PerformChargedWeaponAttack(firingPoint.position, targetPosition, transform, currentChargeLevel);
        soundEffectsManager.StopLoopSound();

        // Releasing at charge level 3 with Super Charged Lumber learned switches that mode on.
        if (lumberjack.IsSuperChargedLumberLearned() && currentChargeLevel == 3)
        {
            lumberjack.ToggleSuperChargedLumber(true);
        }

        chargeElapsedTime = 0f;
        currentChargeLevel = 1;

        lumberjack.RemoveIronWill();
    }
}
