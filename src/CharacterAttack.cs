/*
 * Drives a character's basic attack. Initialize wires in the shared status, stats, animator and
 * crosshair and clones the configured weapon. Update then ticks that weapon's cooldown every frame
 * and calls ProcessAttack while auto-attack is on or the attack input is held. OnAttack only
 * records whether the input is held, while ProcessAttack checks the blocking states, aims the
 * firing point holder at the crosshair or mouse, alternates two attack animations and asks the
 * weapon to fire. FinishAttackAnimation clears the attacking flag set there, and the remaining
 * methods pass level, speed and damage changes to the weapon and refresh the gameplay UI.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CharacterAttack : MonoBehaviour
{
    /// <summary>
    /// Flipped after every attack, so consecutive attacks alternate between the Attack1 and Attack2
    /// animation states.
    /// </summary>
    [SerializeField] protected bool callAlternativeAttackAnimation = false;

    public Camera mainCamera;
    public Weapon currentWeapon;
    public Transform firingPoint;
    public Transform firingPointHolder;
    /// <summary>
    /// Distance of firingPoint from firingPointHolder along its local x axis; rotating the holder
    /// swings the point around a circle of this radius.
    /// </summary>
    public float firingPointRadius;

    protected CharacterStatus characterStatus;
    protected CharacterStats characterStats;
    protected CharacterSkillManager characterSkillManager;

    protected Animator animator;

    protected Transform crosshair;

    public bool isAttackHeld;
    protected bool isAutoAttackActivated;

    /// <summary>
    /// Must run before the first Update, since Update, ProcessAttack and the stat methods use
    /// currentWeapon and characterStatus without null checks.
    /// </summary>
    public virtual void Initialize(Camera _mainCamera, CharacterStatus status, CharacterStats stats, Animator _animator, Transform _crosshair, CharacterSkillManager skillManager, CharacterStatusEffectManager statusEffectManager)
    {
        mainCamera = _mainCamera;
        firingPoint.localPosition = new Vector2(firingPointRadius, 0.0f);

        characterStatus = status;
        characterStats = stats;
        animator = _animator;
        crosshair = _crosshair;
        characterSkillManager = skillManager;

        // Replaces the assigned weapon with a runtime clone made by Instantiate, so the level,
        // damage and cooldown changes made later act on the copy rather than on the assigned
        // object.
        currentWeapon = Instantiate(currentWeapon);
        currentWeapon.SetParameters(characterStats, transform, statusEffectManager);
    }

    public virtual void ApplyWeaponSkills()
    {
        if (currentWeapon != null)
        {
            currentWeapon.ApplyWeaponSkills();
        }
    }

    void Update()
    {
        // Cooldown processing runs every frame regardless of input, before any attack is
        // attempted.
        currentWeapon.ProcessWeaponCooldown();

        // This is for the auto attack false until the player press the key
        if (isAutoAttackActivated)
        {
            ProcessAttack();
        }
        // This is for the continuous attack
        else
        {
            // With auto-attack off, an attack is tried every frame only while OnAttack has set
            // isAttackHeld; the cooldown check in ProcessAttack limits how often one actually
            // fires.
            if (isAttackHeld)
            {
                ProcessAttack();
            }
        }
    }

    protected virtual void ProcessAttack()
    {
        // Any blocking state on the shared status cancels this frame's attempt; nothing is queued,
        // so the next frame simply tries again.
        if (characterStatus.isDashing || characterStatus.isLevelingUp || characterStatus.isDead || characterStatus.isInSpecialAnimation ||
            characterStatus.isEndingStage || characterStatus.isStunned || characterStatus.isGamePaused)
            return;

        if (currentWeapon.IsWeaponOnCooldown())
            return;

        Vector3 aimDirection;

        // Rotate player to the mouse direction
        if (characterStatus.isBeingControlledByGamepad)
        {
            // Gamepad aim points from the holder to the crosshair, and the holder copies the z
            // rotation of the crosshair's parent instead of computing an angle.
            aimDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
            firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, crosshair.transform.parent.localEulerAngles.z);
        }
        else
        {
            // The mouse branch converts the aim vector to degrees with Atan2; for example, an aim
            // of (0, 1) gives 90, which points the holder straight up.
            aimDirection = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
            // Calculate the angle in degrees
            float angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * 180f / Mathf.PI;
            // Set the rotation around the Z axis
            firingPointHolder.transform.eulerAngles = new Vector3(0, 0, angle);
        }

        // Only an x scale of exactly -1 counts as facing left; any other value, such as -2, takes
        // the else branch and gives the holder a positive x scale.
        if (transform.localScale.x == -1)
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
        }
        else
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
        }

        // Play attack animation
        if (callAlternativeAttackAnimation)
        {
            animator.Play("Attack2", 0, 0);
        }
        else
        {
            animator.Play("Attack1", 0, 0);
        }
       
        callAlternativeAttackAnimation = !callAlternativeAttackAnimation;

        // isAttacking stays true until FinishAttackAnimation clears it, and isUsingSkill is
        // cleared so the basic attack replaces any skill state.
        characterStatus.isAttacking = true;
        characterStatus.isUsingSkill = false;

        // Fire weapon attack
        currentWeapon.PerformWeaponAttack(firingPoint.position, aimDirection, transform);
    }
    /// <summary>
    /// Auto-attack overrides manual input: while it is on, every input event just clears
    /// isAttackHeld.
    /// </summary>
    public virtual void OnAttack(InputAction.CallbackContext context)
    {
        if (isAutoAttackActivated)
        {
            isAttackHeld = false;
            return;
        }

        if (context.performed)
        {
            isAttackHeld = true;
        }
        else if (context.canceled)
        {
            isAttackHeld = false;
        }
    }

    /// <summary>
    /// Only flips the flag; isAttackHeld keeps its value until the next OnAttack event.
    /// </summary>
    public void ToggleAutoAttack()
    {
        isAutoAttackActivated = !isAutoAttackActivated;
    }

    public virtual void FinishAttackAnimation()
    {
        characterStatus.isAttacking = false;
    }

    public void IncreaseWeaponLevel()
    {
        if (currentWeapon != null)
        {
            currentWeapon.IncreaseWeaponLevel();
            // Refreshes the basic-attack indicator with the weapon's name, level, description,
            // damage and attack speed as they stand after the change.
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, currentWeapon.GetWeaponNameLocalizedString(), currentWeapon.weaponLevel,
                true, currentWeapon.GetWeaponDescriptionLocalizedString(), currentWeapon.weaponDamage, currentWeapon.weaponAttackSpeed, currentWeapon.GetWeaponID());
        }
    }

    public void DecreaseWeaponLevel()
    {
        if (currentWeapon != null)
        {
            currentWeapon.DecreaseWeaponLevel();
            GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, currentWeapon.GetWeaponNameLocalizedString(), currentWeapon.weaponLevel,
                true, currentWeapon.GetWeaponDescriptionLocalizedString(), currentWeapon.weaponDamage, currentWeapon.weaponAttackSpeed, currentWeapon.GetWeaponID());
        }
    }

    // Return weapon for skill effects
    public virtual Weapon GetCurrentWeapon()
    {
        return currentWeapon;
    }

    /// <summary>
    /// Unlike the damage methods, attack speed changes reach the weapon without a stat panel
    /// refresh.
    /// </summary>
    public virtual void IncreaseAttackSpeed(float amount, bool isTempBuff)
    {
        currentWeapon.IncreaseAttackSpeed(amount, isTempBuff);
    }

    public virtual void DecreaseAttackSpeed(float amount)
    {
        currentWeapon.DecreaseAttackSpeed(amount);
    }

    public virtual void IncreaseWeaponDamage(float amount, bool isTempBuff)
    {
        currentWeapon.IncreaseWeaponDamage(amount, isTempBuff);
        GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
    }

    public virtual void DecreaseWeaponDamage(float amount)
    {
        currentWeapon.DecreaseWeaponDamage(amount);
        GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
    }
}
