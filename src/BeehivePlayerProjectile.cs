/*
 * Arch projectile that, on landing, can leave a slowing puddle and release homing bees toward
 * nearby targets, and can also roll with its own damage collider. DefineHiveParameters stores
 * these options after the projectile is created, and the overridden SpawnExplosion then acts on
 * them.
 */
using UnityEngine;

// Special Beehive Projectile, which Creates a Puddle and Spawns Bees
public class BeehivePlayerProjectile : PlayerArchProjectile
{
    private bool shouldLeavePuddle;
    private bool shouldSpawnBees;
    private int beeAmount;
    private float puddleDuration;
    private float puddleSlowMultiplier;
    public float beeRange;
    public Animator animator;
    public GameObject puddlePrefab;
    public SkillDamageCollider bowlingCollider;
    public GameObject beePrefab;
    public SoundEffectsManager soundEffectsManager;

    public void DefineHiveParameters(bool isBowlingHive, bool _shouldLeavePuddle, bool _shouldSpawnBees, int _beeAmount, float _puddleSlowMultiplier, float _puddleDuration)
    {
        shouldLeavePuddle = _shouldLeavePuddle;
        shouldSpawnBees = _shouldSpawnBees;
        beeAmount = _beeAmount;
        puddleDuration = _puddleDuration;
        puddleSlowMultiplier = _puddleSlowMultiplier;

        // The bowling collider copies the inherited damage, knockback and crit values as they are
        // at this call, so those must be defined first, as BeehiveThrow does.
        if (isBowlingHive) {
            bowlingCollider.SetAttributes(damage, knockback, critChance, true);
            animator.Play("Roll");
        }
    }

    protected override void SpawnExplosion()
    {
        if (shouldLeavePuddle) {
            GameObject newPuddle = Instantiate(puddlePrefab, transform.position, Quaternion.identity);
            newPuddle.GetComponent<SlowPuddle>().DefineParameters(puddleDuration, puddleSlowMultiplier);
        }
        SpawnBees();
    }
    private void SpawnBees()
    {
        if (shouldSpawnBees) {
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, beeRange, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));
            // With no target in range, no bees spawn and no sound plays.
            if (hitColliders.Length != 0) {
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Bees");
                for (int i = 0; i < beeAmount; i++) {
                    // Each bee picks its target independently, so targets can repeat: five bees
                    // with two enemies in range are split among those two.
                    int randomNumber = Random.Range(0, hitColliders.Length);
                    GameObject newHomingProjectile = Instantiate(beePrefab, transform.position, Quaternion.identity);
                    newHomingProjectile.GetComponent<PlayerHomingProjectile>().DefineParameters(damage, knockback, critChance, hitColliders[randomNumber].transform);
                }
            }
        }
    }
}
