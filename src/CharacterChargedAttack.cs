/*
 * Replaces the basic attack with a charge-and-release attack. Pressing the input starts a charge,
 * Update calls ProcessAttack each frame while charging to raise the charge level over time, and
 * releasing the input fires with the level reached. With auto-attack on, Update starts a charge
 * whenever none is active, and ProcessAttack fires by itself once the maximum level is reached.
 * isCharging, chargeElapsedTime and currentChargeLevel form the shared state: StartCharging sets
 * them, and PerformAttack and ResetCharge return them to their starting values, while the
 * indicator, animator parameters and looping charge sound follow that state.
 */
using UnityEngine;
using FMODUnity;
using UnityEngine.InputSystem;

public class CharacterChargedAttack : CharacterAttack
{
    public Transform chargeIndicator;
    public SoundEffectsManager soundEffectsManager;
    public string chargingSoundPath;

    /// <summary>
    /// Indicator x scale captured in Initialize; each charge step shrinks the indicator from this
    /// size toward zero and then restores it.
    /// </summary>
    protected float initialScale;
    [SerializeField] protected bool isCharging = false;
    protected float chargeElapsedTime = 0f;
    /// <summary>
    /// Starts at 1 and rises to at most currentWeapon.maxAmountOfCharges; this is the level handed
    /// to the weapon when the attack fires.
    /// </summary>
    [SerializeField] protected int currentChargeLevel = 1;

    /// <summary>
    /// Repeats the base setup instead of calling it, adding the capture of the indicator's starting
    /// scale; chargeIndicator must be assigned before this runs.
    /// </summary>
    public override void Initialize(Camera _mainCamera, CharacterStatus status, CharacterStats stats, Animator _animator, Transform _crosshair, CharacterSkillManager skillManager, CharacterStatusEffectManager statusEffectManager)
    {
        mainCamera = _mainCamera;
        firingPoint.localPosition = new Vector2(firingPointRadius, 0.0f);

        characterStatus = status;
        characterStats = stats;
        animator = _animator;
        crosshair = _crosshair;
        characterSkillManager = skillManager;

        initialScale = chargeIndicator.transform.localScale.x;

        currentWeapon = Instantiate(currentWeapon);
        currentWeapon.SetParameters(characterStats, transform, statusEffectManager);
    }

    void Update()
    {
        currentWeapon.ProcessWeaponCooldown();

        // This is for the auto attack false until the player press the key
        if (isAutoAttackActivated)
        {
            // In auto mode one Update starts the charge and later ones advance it, so after each
            // automatic release the next Update starts a new charge once the weapon is off
            // cooldown.
            if (!isCharging)
            {
                StartCharging();
            }
            else
            {
                ProcessAttack();
            }
        }
        // This is for the charged attack
        else
        {
            // A manual charge advances only while isCharging is set; releasing the input fires
            // through OnAttack, not here.
            if (isCharging)
            {
                ProcessAttack();
            }
        }
    }

    public override void OnAttack(InputAction.CallbackContext context)
    {
        if (isAutoAttackActivated)
        {
            isAttackHeld = false;
            return;
        }

        if (context.performed)
        {
            isAttackHeld = true;

            // A further performed event during a charge does not restart it.
            if (!isCharging)
            {
                StartCharging();
            }
        }
        else if (context.canceled)
        {
            isAttackHeld = false;

            // Releasing fires with whatever level was reached, even level 1; if ResetCharge has
            // already cancelled the charge, releasing does nothing.
            if (isCharging)
            {
                PerformAttack(); 
            }
        }
    }

    protected override void ProcessAttack()
    {
        // Levelling up or a pause only freezes the charge; the states checked below cancel it
        // instead.
        if (characterStatus.isLevelingUp || characterStatus.isGamePaused)
            return;

        // Reset charge if is not in the good scenario
        if (characterStatus.isDashing || characterStatus.isDead || characterStatus.isInSpecialAnimation ||
            characterStatus.isEndingStage || characterStatus.isStunned)
        {
            ResetCharge();
            return;
        }

        // The charge cannot advance while the weapon is cooling down.
        if (currentWeapon.IsWeaponOnCooldown())
            return;
        
        // Process charge
        if (currentChargeLevel < currentWeapon.maxAmountOfCharges)
        {
            // Increase Charge Indicator
            chargeElapsedTime += Time.deltaTime;
            // The indicator shrinks linearly over one chargingDelay: with initialScale 1 and
            // chargingDelay 0.5, it is 0.5 after 0.25 s. Lerp clamps, so once the delay has passed
            // the size stays at 0.
            float size = Mathf.Lerp(initialScale, 0, chargeElapsedTime / currentWeapon.chargingDelay);
            chargeIndicator.localScale = new Vector3(size, size, chargeIndicator.localScale.z);

            //Process charge
            if (chargeElapsedTime > currentWeapon.chargingDelay)
            {
                // Each step resets the timer, so going from level 1 to level n takes a little over
                // n-1 delays; with maxAmountOfCharges 3 and a 0.5 s delay, full charge arrives
                // just after 1 s.
                chargeElapsedTime = 0f;
                currentChargeLevel++;

                // Reset charge indicator
                if (currentChargeLevel == currentWeapon.maxAmountOfCharges)
                {
                    // At the maximum level the indicator is hidden instead of being reset for
                    // another step.
                    chargeIndicator.gameObject.SetActive(false);
                }
                else
                {
                    chargeIndicator.localScale = new Vector3(initialScale, initialScale, chargeIndicator.localScale.z);
                }

                // Attack sound
                soundEffectsManager.SetParameterForCurrentLoopingSound("Charges", currentChargeLevel - 1);

                // The looping sound gets a zero-based level, while the animator gets the one-based
                // level.
                animator.SetFloat("chargeLevel", currentChargeLevel);            
            }

        }
        // if current charge level is max charge level, attack
        else
        {
            // At the maximum level a manual charge just holds until the input is released; only
            // auto mode fires from here.
            chargeIndicator.gameObject.SetActive(false);
            if (isAutoAttackActivated)
            {
                PerformAttack();
            }
        }

    }

    /// <summary>
    /// Checks every state that ProcessAttack either freezes on or cancels on, so a charge cannot
    /// begin in any of them.
    /// </summary>
    protected virtual void StartCharging()
    {
        if (characterStatus.isLevelingUp || characterStatus.isGamePaused || characterStatus.isDashing || characterStatus.isDead || characterStatus.isInSpecialAnimation ||
            characterStatus.isEndingStage || characterStatus.isStunned)
            return;

        if (currentWeapon.IsWeaponOnCooldown())
            return;

        // Prepare charge indicator and parameters
        chargeIndicator.gameObject.SetActive(true);
        currentChargeLevel = 1;
        isCharging = true;
        chargeElapsedTime = 0f;

        // Start charge animation
        animator.SetFloat("isCharging", 1);
        animator.SetFloat("chargeLevel", currentChargeLevel);

        // Play charging sound
        soundEffectsManager.PlayLoopSound(chargingSoundPath);
    }

    /// <summary>
    /// Does nothing unless a charge is active, so repeated calls, such as every frame while
    /// stunned, leave the animator and sound alone.
    /// </summary>
    protected virtual void ResetCharge()
    {
        if (isCharging)
        {
            chargeIndicator.gameObject.SetActive(false);
            chargeIndicator.localScale = new Vector3(initialScale, initialScale, chargeIndicator.localScale.z);
            isCharging = false;
            chargeElapsedTime = 0f;
            currentChargeLevel = 1;

            // Stop charge animation
            animator.SetFloat("isCharging", 0);
            animator.SetFloat("chargeLevel", currentChargeLevel);

            // Stop charging sound
            soundEffectsManager.StopLoopSound();
        }

    }

    /// <summary>
    /// Public entry point for cancelling a charge from outside this component.
    /// </summary>
    public void StopAttackCharge()
    {
        ResetCharge();
    }

    /// <summary>
    /// Status and cooldown are not checked again here; its callers require only that isCharging is
    /// true.
    /// </summary>
    protected virtual void PerformAttack()
    {
        chargeIndicator.gameObject.SetActive(false);
        isCharging = false;

        Vector3 aimDirection;

        // Rotate player to the mouse direction
        if (characterStatus.isBeingControlledByGamepad)
        {
            aimDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
            firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, crosshair.transform.parent.localEulerAngles.z);
        }
        else
        {
            aimDirection = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
            // Calculate the angle in degrees
            float angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * 180f / Mathf.PI;
            // Set the rotation around the Z axis
            firingPointHolder.transform.eulerAngles = new Vector3(0, 0, angle);
        }

        if (transform.localScale.x == -1)
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
        }
        else
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
        }

        // Play attack animation
        animator.SetFloat("isCharging", 0);
        // Unlike the base class, a single Attack state is played; the charge level reaches the
        // animator through the chargeLevel float set while charging.
        animator.Play("Attack", 0, 0);

        characterStatus.isAttacking = true;
        characterStatus.isUsingSkill = false;

        // Fire weapon attack
        currentWeapon.PerformChargedWeaponAttack(firingPoint.position, aimDirection, transform, currentChargeLevel);

        // Stop charging sound
        soundEffectsManager.StopLoopSound();

        // Level and timer are reset only after the weapon call, so the weapon receives the level
        // that was reached.
        chargeElapsedTime = 0f;
        currentChargeLevel = 1;
    }

    public void DecreaseChargingTime(float percentageAmount)
    {
        // Cuts the delay by a fraction of its current value, so repeated calls compound: 1 s
        // reduced by 0.2 twice gives 0.8 s, then 0.64 s.
        currentWeapon.chargingDelay -= (currentWeapon.chargingDelay * percentageAmount);
    }
}
