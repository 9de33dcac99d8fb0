using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Handles walking, dodges with timed movement, and a short invulnerability window after each dodge
/// ends.
/// </summary>
public class CharacterMovement : MonoBehaviour
{
    public Camera mainCamera;

    protected float elapsedTime;
    public bool isInvulnerableAfterDash;
    /// <summary>
    /// Seconds of invulnerability after a dodge; IncreaseDashInvulnerabilityTime adds to it.
    /// </summary>
    protected float invulnerabilityTimeAfterDash = 0.5f;

    protected CharacterAttack characterAttack;
    protected CharacterStatus characterStatus;
    protected CharacterStats characterStats;
    protected CharacterSkillManager skillManager;

    protected Animator animator;
    protected Rigidbody2D rigidBody;
    protected Vector2 move;
    protected Vector3 currentDirection;

    // Dash Fields
    protected Vector3 dashDirection;
    protected float dashCooldownTime = 0f;
    protected float dashElapsedTime = 0f;
    protected DodgeSkill dodgeSkill;

    protected Transform crosshair;

    public virtual void Initialize(Camera _mainCamera, CharacterStatus status, CharacterStats stats, Animator _animator, CharacterSkillManager _skillManager, Transform _crosshair, CharacterAttack _characterAttack)
    {
        mainCamera = _mainCamera;

        characterStatus = status;
        characterAttack = _characterAttack;
        rigidBody = GetComponent<Rigidbody2D>();
        characterStats = stats;
        animator = _animator;
        skillManager = _skillManager;
        crosshair = _crosshair;
    }

    void Start()
    {

    }

    void Update()
    {
        ProcessDashInvulnerability();
    }

    /// <summary>
    /// Expected to be called each physics step; during a dodge it applies the dodge velocity
    /// instead of walking.
    /// </summary>
    public virtual void Move()
    {
        if (characterStatus.isDead || characterStatus.isImmobilized || characterStatus.isInHurtKnockback || characterStatus.isGamePaused || characterStatus.isInEvent)
            return;

        // Movement if not is dasing
        if (!characterStatus.isDashing)
        {
            // Direction is the raw stick or key vector, so walking speed scales with how far the
            // stick is pushed.
            rigidBody.velocity = new Vector2(characterStats.movingSpeed * currentDirection.x, characterStats.movingSpeed * currentDirection.y);

            if (rigidBody.velocity.magnitude > 0)
            {
                characterStatus.isMoving = true;
            }
            else
            {
                characterStatus.isMoving = false;
            }
        }
        else // Movement if is dashing
        {
            ApplyDashMovement();
        }  
    }

    protected void CheckGamepadDeadzones()
    {
        // Each axis is zeroed separately, so a diagonal near one axis snaps onto the other.
        float deadzone = SettingsManager.instance.LoadLeftStickDeadzoneSetting();

        if (move.x < deadzone && move.x > -deadzone)
        {
            move.x = 0;
        }

        if (move.y < deadzone && move.y > -deadzone)
        {
            move.y = 0;
        }
    }

    public virtual void OnMove(InputAction.CallbackContext context)
    {
        move = context.ReadValue<Vector2>();

        if (characterStatus.isBeingControlledByGamepad)
        {
            CheckGamepadDeadzones();
        }

        // Stored before the state check so a dodge still uses the latest input even while the
        // animator is not updated.
        currentDirection = move;

        if (characterStatus.isDead || characterStatus.isEndingStage || characterStatus.isImmobilized)
            return;

        if (currentDirection.x != 0 || currentDirection.y != 0)
        {
            // Sets walkingBackwards when moving opposite the facing: left-facing and moving right,
            // or right-facing and moving left.
            if (transform.localScale.x == -1)
            {
                if (currentDirection.x > 0)
                {
                    animator.SetFloat("walkingBackwards", 1);
                }
                else
                {
                    animator.SetFloat("walkingBackwards", 0);
                }
            }
            else
            {
                if (currentDirection.x < 0)
                {
                    animator.SetFloat("walkingBackwards", 1);
                }
                else
                {
                    animator.SetFloat("walkingBackwards", 0);
                }
            }
        }
    }

    public virtual void OnDash(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            PerformDash();
        }
    }

    // This function can be called from the character or other entities
    public virtual void PerformDash()
    {
        // Only blocks on state and cooldown; the cooldown flag is set when the dodge finishes, not
        // when it starts.
        if (characterStatus.isDead || characterStatus.isInSpecialAnimation || characterStatus.isImmobilized || characterStatus.isStunned || characterStatus.isDashing || characterStatus.isGamePaused)
            return;

        if (skillManager.dodgeSkill.isInCooldown)
            return;

        // set character velocity to 0
        rigidBody.velocity = Vector2.zero;

        // start dodge direction
        // use the WASD input direction
        if (!SettingsManager.instance.LoadDodgeDirectionSetting())
        {
            // With no movement input this is zero, so the dodge velocity is zero and the character
            // faces left.
            dashDirection = currentDirection;
        }
        else //use the current aim direction
        {
            Vector3 aimDirection;

            // Rotate player to the mouse direction
            if (characterStatus.isBeingControlledByGamepad)
            {
                aimDirection = crosshair.transform.position;
            }
            else
            {
                aimDirection = mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            }

            // Calculate the direction from character to the aim position
            Vector3 directionToAimPosition = (aimDirection - transform.position).normalized;

            // Calculate the angle in radians between the direction and the positive x-axis
            float angleInRadians = Mathf.Atan2(directionToAimPosition.y, directionToAimPosition.x);

            // Calculate the angle in degrees (optional, for better understanding)
            float angleInDegrees = angleInRadians * 180f / Mathf.PI;

            // Calculate the point 1 unit away from the character's position in the direction of the angle
            Vector3 newPointOnUnitCircle = new Vector3(transform.position.x + Mathf.Cos(angleInDegrees * Mathf.Deg2Rad), transform.position.y + Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0);

            // Calculate the direction from character to the point 1 unit away
            dashDirection = (newPointOnUnitCircle - transform.position).normalized;
        }

        dashElapsedTime = 0;

        // Clears any attack in progress so a dodge always cancels it.
        characterAttack.FinishAttackAnimation();

        // start dash logic
        characterStatus.isDashing = true;
        characterStatus.isAttacking = false;
        characterStatus.isUsingSkill = false;
        characterStatus.isInHurtKnockback = false;

        // play dash animation
        animator.Play("Dodge");

        // A dodge straight up or down (x of 0) counts as facing left.
        if (dashDirection.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
        }

        FoodSystemManager.instance.ReactToPlayerDodge(skillManager.dodgeSkill);
    }

    // This function can be called from the character or other entities
    public virtual void PerformSpecialDodge(string animationName)
    {
        if (characterStatus.isDead || characterStatus.isInSpecialAnimation || characterStatus.isImmobilized || characterStatus.isStunned || characterStatus.isDashing || characterStatus.isGamePaused)
            return;

        if (skillManager.dodgeSkill.isInCooldown)
            return;

        // set character velocity to 0
        rigidBody.velocity = Vector2.zero;

        // start dodge direction
        // use the WASD input direction
        if (!SettingsManager.instance.LoadDodgeDirectionSetting())
        {
            dashDirection = currentDirection;
        }
        else //use the current aim direction
        {
            Vector3 aimDirection;

            // Rotate player to the mouse direction
            if (characterStatus.isBeingControlledByGamepad)
            {
                aimDirection = crosshair.transform.position;
            }
            else
            {
                aimDirection = mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            }

            // Calculate the direction from character to the aim position
            Vector3 directionToAimPosition = (aimDirection - transform.position).normalized;

            // Calculate the angle in radians between the direction and the positive x-axis
            float angleInRadians = Mathf.Atan2(directionToAimPosition.y, directionToAimPosition.x);

            // Calculate the angle in degrees (optional, for better understanding)
            float angleInDegrees = angleInRadians * 180f / Mathf.PI;

            // Calculate the point 1 unit away from the character's position in the direction of the angle
            Vector3 newPointOnUnitCircle = new Vector3(transform.position.x + Mathf.Cos(angleInDegrees * Mathf.Deg2Rad), transform.position.y + Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0);

            // Calculate the direction from character to the point 1 unit away
            dashDirection = (newPointOnUnitCircle - transform.position).normalized;
        }

        dashElapsedTime = 0;

        // stat dash logic
        characterStatus.isDashing = true;
        characterStatus.isAttacking = false;
        characterStatus.isUsingSkill = false;
        characterStatus.isInHurtKnockback = false;

        // play dash animation
        animator.Play(animationName);

        if (dashDirection.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
        }

        FoodSystemManager.instance.ReactToPlayerDodge(skillManager.dodgeSkill);
    }

    protected virtual void FinishDash()
    {
        characterAttack.FinishAttackAnimation();


        // start invulnerability logic
        dashElapsedTime = 0;
        isInvulnerableAfterDash = true;
        characterStatus.isInvulnerable = true;

        // end dash logic
        characterStatus.isDashing = false;

        InitiateDashCooldown();
    }

    protected void InitiateDashCooldown()
    {
        // Only sets the flag; it is cleared outside this class.
        skillManager.dodgeSkill.isInCooldown = true;
    }

    protected virtual void ProcessDashInvulnerability()
    {
        if (isInvulnerableAfterDash)
        {
            elapsedTime += Time.deltaTime;

            // With the default of 0.5 seconds invulnerability ends on the first frame after 0.5
            // seconds have elapsed.
            if (elapsedTime > invulnerabilityTimeAfterDash)
            {
                elapsedTime = 0f;
                isInvulnerableAfterDash = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }

    protected void ApplyDashMovement()
    {
        // Uses frame delta time, so the dodge length follows frame timing when Move runs from the
        // physics step.
        dashElapsedTime += Time.deltaTime;
        if (dashElapsedTime < skillManager.dodgeSkill.dodgeDuration)
        {
            rigidBody.velocity = new Vector2(skillManager.dodgeSkill.dodgeSpeed * dashDirection.x, skillManager.dodgeSkill.dodgeSpeed * dashDirection.y);
            
        }
        else
        {
            FinishDash();
        }
    }

    public virtual bool IsDashOnCooldown()
    {
        return skillManager.dodgeSkill.isInCooldown;
    }

    public void IncreaseDashInvulnerabilityTime(float amount)
    {
        invulnerabilityTimeAfterDash += amount;
    }
}
