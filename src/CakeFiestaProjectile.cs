/*
 * Moves one cake slice in a straight line, damaging what it touches until its lifetime runs out.
 * Cake calls DefineParameters right after spawning it. That call sets damage by slice index,
 * attaches the debuffs and starts the looping throw sound. FixedUpdate then moves the slice, and
 * Update destroys it after timeToDisappear seconds.
 */
using UnityEngine;

public class CakeFiestaProjectile : MonoBehaviour
{
    public float movingSpeed;
    public float timeToDisappear;
    Vector3 direction;
    public SkillDamageCollider skillDamageCollider;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;

    int skillDamage;
    float skillKnockback;
    float critChance;

    float elapsedTime;

    private void OnDisable() {
        // The looping sound is stopped on both disable and destroy, so it does not outlive the
        // slice.
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy() {
        soundEffectsManager.StopLoopSound();
    }
    public void DefineParameters(Vector3 _direction, int _skillDamage, float _skillKnockback, float _critChance, int currentCakePiece, 
        FrostedDebuff frostedDebuff, FreezeDebuff freezeDebuff, SlowDebuff slowDebuff, CandiedDebuff candiedDebuff, GameObject damageEffect,
        bool shouldCauseFreeze, float freezeChance, bool shouldCauseSlow, float slowStrength) {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        direction = _direction;

        // Later slices hit harder: with damage 10, slice 0 deals 10, slice 1 deals 12 and slice 2
        // deals 15. RoundToInt rounds halves to even, so 7 * 1.5 = 10.5 gives 10.
        if(currentCakePiece == 0) {
            skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        }
        else if (currentCakePiece == 1) {
            skillDamageCollider.SetAttributes( Mathf.RoundToInt(skillDamage * 1.2f), skillKnockback, critChance, damageEffect, true);

        }
        else if (currentCakePiece == 2) {
            skillDamageCollider.SetAttributes(Mathf.RoundToInt(skillDamage * 1.5f), skillKnockback, critChance, damageEffect, true);

        }

        skillDamageCollider.SetStatusEffect(frostedDebuff, 1, false);
        skillDamageCollider.SetStatusEffect(candiedDebuff, 1, false);
        if (shouldCauseFreeze) {
            skillDamageCollider.SetStatusEffect(freezeDebuff, freezeChance, false);
        }

        if (shouldCauseSlow) {
            SlowDebuff currentSlowDebuff = Instantiate(slowDebuff);
            currentSlowDebuff.slowMultiplier = slowStrength; // 0.15f = 15%
            skillDamageCollider.SetStatusEffect(currentSlowDebuff, 1, false);
        }

        // The slice index also selects the animation state by name, RotateStart0 to RotateStart2.
        animator.Play("RotateStart" + currentCakePiece);
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Cake_Slice_Throw");

    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        if(elapsedTime > timeToDisappear) {
            soundEffectsManager.StopLoopSound();
            Destroy(this.gameObject);
        }
    }

    private void FixedUpdate() {
        // Normalizing makes movingSpeed units per second, whatever the length of the random
        // vector.
        transform.position += direction.normalized * movingSpeed * Time.fixedDeltaTime;
    }
}
