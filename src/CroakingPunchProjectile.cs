/*
 * Damaging punch effect set up by DefineParameters, which gives its collider the damage values
 * and, if enabled, a cloned stun debuff. CheckExplosion then picks the Explode or Vanish
 * animation, and SpawnExplosion creates the follow-up hits.
 */
using UnityEngine;

public class CroakingPunchProjectile : MonoBehaviour
{
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private bool shouldExplode;
    private bool shouldSpawnShockwave;
    public Animator animator;
    public StunDebuff stunDebuff;
    public SkillDamageCollider damageCollider;
    public GameObject explosionPrefab;
    public GameObject shockwavePrefab;
    public SoundEffectsManager soundEffectsManager;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, bool _shouldExplode, bool _shouldSpawnShockwave, bool shouldCauseStun, float stunChance)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldExplode = _shouldExplode;
        shouldSpawnShockwave = _shouldSpawnShockwave;
        damageCollider.SetAttributes(skillDamage, skillKnockback, critChance, true);
        if (shouldCauseStun) {
            // Cloned per projectile, so each one carries its own debuff instance.
            StunDebuff newStunDebuff = Instantiate(stunDebuff);
            damageCollider.SetStatusEffect(newStunDebuff, stunChance, false);
        }
    }

    public void CheckExplosion()
    {
        if (shouldExplode) {
            animator.Play("Explode");
        } else {
            animator.Play("Vanish");
        }
    }
    public void SpawnExplosion()
    {
        if (shouldSpawnShockwave) {
            GameObject newShockwave = Instantiate(shockwavePrefab, transform.position, Quaternion.identity);
            // The shockwave deals half damage by integer division and has no knockback: 15 damage
            // gives 7.
            newShockwave.GetComponent<BurstAttack>().DefineParameters(skillDamage/2, 0, critChance);
        }
        // The explosion spawns whenever SpawnExplosion runs, with full damage and a knockback of
        // 1.
        GameObject newExplosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        newExplosion.GetComponent<BurstAttack>().DefineParameters(skillDamage, 1, critChance);
    }
}
