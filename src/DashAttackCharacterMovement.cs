/*
 * Dash variant whose dodge also deals damage. PerformDash checks blocking states and the dodge
 * cooldown, picks a direction, arms the dash damage collider, plays the dodge animation, spends a
 * dodge use and notifies the food system. FinishDash ends the dash and starts a post-dash
 * invulnerability period. Update calls ProcessDashInvulnerability every frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class DashAttackCharacterMovement : CharacterMovement
{
    public GameObject damageEffect;
    public SeamstressDashCollider dashAttackDamageCollider;

    private void Start() 
    {
    }

    private void Update() 
    {
        ProcessDashInvulnerability();
    }
    public override void PerformDash()
    {
        if (characterStatus.isDead || characterStatus.isInSpecialAnimation  || characterStatus.isImmobilized || characterStatus.isStunned || characterStatus.isDashing || characterStatus.isGamePaused) {
            return;
        }

        // Character Dash is Still in Cooldown
        if (skillManager.dodgeSkill.isInCooldown) {
            return;
        }

        // With the dodge direction setting off, the dash follows the current movement direction.
        // Otherwise it aims at the crosshair when a gamepad is in use, or at the mouse's world
        // position.
        if (!SettingsManager.instance.LoadDodgeDirectionSetting()) {
            dashDirection = currentDirection;
        } else {
            // Settings: Mouse During Dash
            Vector3 mousePosition;
            if (characterStatus.isBeingControlledByGamepad) {
                mousePosition = crosshair.transform.position;
            } else {
                mousePosition = mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            }

            Vector3 direction = (mousePosition - transform.position).normalized;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // Rebuilds the aim from its angle as a point one unit away with a z of 0.
            Vector3 pointDirection = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad), transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad), 0);
            dashDirection = (pointDirection - transform.position).normalized;
        }

        dashElapsedTime = 0;
        // Cancels any attack, skill use or hurt knockback in progress, so the dash takes over at
        // once.
        characterAttack.FinishAttackAnimation();
        characterStatus.isDashing = true;
        characterStatus.isAttacking = false;
        characterStatus.isUsingSkill = false;
        characterStatus.isInHurtKnockback = false;
        // The dash collider uses the dodge skill's damage with zero knockback and the character's
        // crit chance.
        dashAttackDamageCollider.SetAttributes(skillManager.dodgeSkill.skillDamage, 0, characterStats.critChance, damageEffect, true);
        animator.Play("Dodge");

        skillManager.dodgeSkill.DecreaseCurrentNumberOfUses();

        // Flipping the X Scale
        if (dashDirection.x > 0) {
            // Moving Right
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        } else {
            // Moving Left
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
        }

        FoodSystemManager.instance.ReactToPlayerDodge(skillManager.dodgeSkill);
    }

    protected override void FinishDash()
    {
        dashElapsedTime = 0;
        characterStatus.isDashing = false;
        // These flags start the post-dash invulnerability timer from zero.
        isInvulnerableAfterDash = true;
        elapsedTime = 0;
        characterStatus.isInvulnerable = true;
    }
}
