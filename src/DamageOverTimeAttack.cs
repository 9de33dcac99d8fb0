/*
 * An area attack that lasts for a duration and deals repeated hits by flipping its damage collider
 * on and off at each interval. DefineParameters stores the values, scales the circle indicator and
 * may start a looping sound. Update runs both timers and, once the duration is over, stops the
 * sound and either plays "Stop" or destroys the object. The loop sound is also stopped whenever
 * the component is disabled or destroyed.
 */
using UnityEngine;

public class DamageOverTimeAttack : MonoBehaviour
{
    public Animator animator;

    public Transform circleIndicator;
    public SkillDamageCollider skillDamageCollider;
    public Collider2D damageCollider;
    public SoundEffectsManager soundEffectsManager;
    public ParticleSystem particle;

    public bool hasLoopSound;
    public string sfxPath;

    protected int damage;
    protected float knockback;
    protected float critChance;
    protected float duration;
    protected float damageIntervals;

    protected float elapsedTime = 0;
    protected float currentDamageElapsedTime = 0;

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;
        currentDamageElapsedTime += Time.deltaTime;

        if (elapsedTime < duration)
        {
            // Toggling gives alternating on and off periods of one interval each. For example, a
            // 0.5 interval over a 3 second duration flips the collider about six times.
            if (currentDamageElapsedTime > damageIntervals)
            {
                currentDamageElapsedTime = 0;
                damageCollider.enabled = !damageCollider.enabled;
            }
        }
        else
        {
            soundEffectsManager.StopLoopSound();

            // This branch runs on every frame after the duration, since no flag records that the
            // attack has ended; with an animator the object is not destroyed here.
            if (animator != null)
            {
                animator.Play("Stop");
                damageCollider.enabled = false;
            }
            else
                Destroy(gameObject);
        }
    }

    public virtual void DefineParameters(int _damage, float _knockback, float _critChance, float _duration, float areaMultiplier, float _damageIntervals)
    {
        damage = _damage;
        knockback = _knockback;
        critChance = _critChance;
        damageIntervals = _damageIntervals;
        duration = _duration;
        skillDamageCollider.SetAttributes(damage, knockback, critChance, true);
        // Multiplies the current scale, so calling DefineParameters twice with 2 gives four times
        // the prefab size.
        circleIndicator.localScale = circleIndicator.localScale * areaMultiplier;

        if (hasLoopSound)
            soundEffectsManager.PlayLoopSound(sfxPath);
    }
}
