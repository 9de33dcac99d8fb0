/*
 * Salt rain that drops on a random enemy and pulses damage there for a set duration.
 * DefineParameters configures the collider and scales the indicator. It then searches a circle of
 * the given range on the Enemy, EnemyBoss and FieldEvent layers. With no hit it destroys itself;
 * otherwise it moves onto one target and starts its sound. Update does nothing until a target is
 * chosen.
 */
using UnityEngine;

public class SaltAttack : MonoBehaviour
{
    public ParticleSystem saltParticle;
    public Transform circleIndicator;
    public SkillDamageCollider skillDamageCollider;
    public Collider2D damageCollider;
    public GameObject bluntDamageEffect;
    public StatusEffect spicedEffect;
    public SoundEffectsManager soundEffectsManager;

    int skillDamage;
    float skillKnockback;
    float critChance;

    float skillDuration;
    float damageIntervals;

    float elapsedTime;
    float currentDamageElapsedTime;

    Collider2D[] enemiesInRange;
    bool isLookingForEnemies = true;

    private void OnDisable() {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy() {
        soundEffectsManager.StopLoopSound();
    }

    private void Update()
    {
        if (!isLookingForEnemies) {
            elapsedTime += Time.deltaTime;
            currentDamageElapsedTime += Time.deltaTime;

            if (elapsedTime < skillDuration) {
                if (currentDamageElapsedTime > damageIntervals) {
                    currentDamageElapsedTime = 0;
                    // Each interval flips the collider on or off, so it alternates between active
                    // and idle phases. For example, with damageIntervals 0.5, it spends about half
                    // a second in each state.
                    damageCollider.enabled = !damageCollider.enabled;
                }
            }
            else {
                soundEffectsManager.StopLoopSound();
                Destroy(this.gameObject);
            }
        }
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float duration, float areaMultiplier, float _damageIntervals, float range) {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance; 
        damageIntervals = _damageIntervals;
        skillDuration = duration;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, bluntDamageEffect, true);
        skillDamageCollider.SetStatusEffect(spicedEffect, 1, false);

        enemiesInRange = Physics2D.OverlapCircleAll(transform.position, range, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));

        // Only the indicator is scaled here; the enemy search uses range.
        circleIndicator.localScale *= areaMultiplier;

        if (enemiesInRange.Length != 0) {
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Salt_Rain");
            // Integer Random.Range excludes the upper bound, so the pick is always a valid index
            // into the found colliders.
            int ranEnemy = UnityEngine.Random.Range(0, enemiesInRange.Length);
            transform.position = enemiesInRange[ranEnemy].transform.position;
            isLookingForEnemies = false;
        }
        else {
            Destroy(this.gameObject);
        }
    }
}
