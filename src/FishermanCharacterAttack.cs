/*
 * Drives the fishing rod's two-step basic attack: the first press aims and casts, the second press
 * pulls the rod back in. isFishing records which step comes next. isWaitingForBobberToHitTheWater
 * blocks presses between the cast and NotifyBobberHitTheWater. CancelFishing resets both flags so
 * the next press casts again.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class FishermanCharacterAttack : CharacterAttack
{
    public bool isFishing;

    public bool isWaitingForBobberToHitTheWater;

    private FishingRod fishingRod;


    public override void Initialize(Camera _mainCamera, CharacterStatus status, CharacterStats stats, Animator _animator, Transform _crosshair, CharacterSkillManager skillManager, CharacterStatusEffectManager statusEffectManager)
    {
        mainCamera = _mainCamera;
        firingPoint.localPosition = new Vector2(firingPointRadius, 0);
        characterStatus = status;
        characterStats = stats;
        animator = _animator;
        crosshair = _crosshair;
        characterSkillManager = skillManager;

        // Instantiate makes a clone, so the weapon parameters set here belong to this character
        // and not to the assigned asset.
        currentWeapon = Instantiate(currentWeapon);
        currentWeapon.SetParameters(characterStats, transform, statusEffectManager);

        fishingRod = currentWeapon as FishingRod;
    }

    public void InitializeFishingRod()
    {
        fishingRod.InitializeFishingRod();
    }






    protected override void ProcessAttack()
    {
        // Any blocking status, or a bobber still in flight, makes the press do nothing.
        if (characterStatus.isDashing || characterStatus.isLevelingUp || characterStatus.isDead || characterStatus.isInSpecialAnimation || characterStatus.isEndingStage || characterStatus.isStunned || characterStatus.isGamePaused || isWaitingForBobberToHitTheWater)
            return;
        if (currentWeapon.IsWeaponOnCooldown())
            return;
        if (fishingRod.IsDisabled())
            return;




        // The second press pulls the rod, resets isFishing so the next press casts again, and
        // plays AttackStop.
        if (isFishing)
        {
            characterStatus.isAttacking = true;

            fishingRod.PullRod();


            isFishing = false;
            animator.SetFloat("isFishing", 0);

            animator.Play("AttackStop", 0, 0);

        }
        else
        {
            Vector3 direction;
            // A gamepad aims at the crosshair and copies its parent's rotation; a mouse aims at
            // the cursor's world position.
            if (characterStatus.isBeingControlledByGamepad)
            {
                direction = (crosshair.transform.position - firingPointHolder.transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, crosshair.transform.parent.localEulerAngles.z);
            }
            else
            {
                direction = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
                float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI; //Change radians to degree
                firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, angle);
            }





            // Mirrors the firing point holder only when the character's x scale is exactly -1.
            if (transform.localScale.x == -1)
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
            else
                firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);

            isFishing = true;
            animator.SetFloat("isFishing", 1);

            animator.Play("Attack", 0, 0);
            characterStatus.isAttacking = true;

            characterStatus.isUsingSkill = false;

            // The wait flag is set before the cast, so presses stay blocked until
            // NotifyBobberHitTheWater clears it.
            isWaitingForBobberToHitTheWater = true;
            currentWeapon.PerformWeaponAttack(firingPoint.position, direction, transform);
        }

           
    }

    /// <summary>
    /// Resets the attack to the cast step and drops the bobber wait, so the next press casts again.
    /// </summary>
    public void CancelFishing()
    {
        characterStatus.isAttacking = false;
        isFishing = false;
        animator.SetFloat("isFishing", 0);
        isWaitingForBobberToHitTheWater = false;
    }




    public void NotifyBobberHitTheWater()
    {
        isWaitingForBobberToHitTheWater = false;
    }


}
