/*
 * Enemy that moves, attacks through an EnemyAttackManager, and when it explodes bursts spike
 * projectiles from each point in spikeFiringPoints. Awake must initialize the attack manager with
 * this enemy's status, animator and rigid body before Update drives its cooldown and attack
 * checks. Explode handles the explosion during an attack: a regular enemy dies from it, while a
 * boss survives, ends the attack and goes back to walking. ProcessDeath repeats the spike burst
 * only for non-bosses, then reports the death and resets the enemy for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreenMaligblob : Enemy
{
    private EnemyAttackManager enemyAttackManager;

    public Transform explosionSpawnPoint;
    public GameObject spikePrefab;
    /// <summary>
    /// Each point's position and local rotation define one spike; an empty list fires none.
    /// </summary>
    public List<Transform> spikeFiringPoints = new List<Transform>();
    public GameObject explosionPrefab;

    private void Awake() {
        InitializeEnemy();
        
        enemyAttackManager = GetComponent<EnemyAttackManager>();
        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();
        CheckOffScreenStatus();

        enemyAttackManager.CheckAttackCooldown();
        
        enemyAttackManager.HandleEnemyAttack();
    }

    private void FixedUpdate() {
        // A boss holds still while attacking because its velocity is zeroed; a regular enemy keeps
        // moving even during an attack.
        if (isBoss)
        {
            if (!enemyStatus.isAttacking)
            {
                enemyMovement.Move();
            }
            else
            {
                rigidBody.velocity = Vector2.zero;
            }
        }
        else
        {
            enemyMovement.Move();
        }
        

    }

    public void Explode()
    {
        Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);

        // One spike per firing point, taken from the pool or newly created and registered.
        for (int i = 0; i < spikeFiringPoints.Count; i++)
        {
            GameObject bullet = EnemyProjectilePooler.instance.GetProjectileFromPool(spikePrefab.name);

            if (bullet == null)
            {
                bullet = Instantiate(spikePrefab, spikeFiringPoints[i].position, Quaternion.identity);
                EnemyProjectilePooler.instance.AddProjectileToPool(spikePrefab.name, bullet);
            }
            else
            {
                bullet.transform.position = spikeFiringPoints[i].position;
            }

            // This hack is here to reset all adjustments the projectile has to its original prefab values. 
            // You cannot immediately call setActive true there for a weird unity bug
            bullet.SetActive(false);

            // The spike's heading comes from the firing point's local rotation rather than from a
            // direction vector, and it is applied while the spike is inactive.
            bullet.transform.localEulerAngles = spikeFiringPoints[i].localEulerAngles;

            bullet.SetActive(true);
        }

        // A non-boss blob is used up by its own explosion, so this path reports the death, drops
        // items and resets the object itself, without going through ProcessDeath.
        if (!isBoss)
        {
            StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);
            statusEffectManager.ReactToEnemyDeath();
            dropSystem.DropItems(false);
            ResetAfterDeath();
            enemyAttackManager.ResetManager(enemyStatus);
        }
        else
        {
            // A boss stays alive: clearing isAttacking lets FixedUpdate move it again.
            enemyStatus.isAttacking = false;
            animator.Play("Walk");
        }
    }

    public override void ProcessDeath()
    {
        CameraShake.instance.ShakeCamera(CameraShakeType.Weak);

        // Bosses skip the spike burst on death.
        if (!isBoss)
        {
            Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);

            for (int i = 0; i < spikeFiringPoints.Count; i++)
            {
                GameObject bullet = EnemyProjectilePooler.instance.GetProjectileFromPool(spikePrefab.name);

                if (bullet == null)
                {
                    bullet = Instantiate(spikePrefab, spikeFiringPoints[i].position, Quaternion.identity);
                    EnemyProjectilePooler.instance.AddProjectileToPool(spikePrefab.name, bullet);
                }
                else
                {
                    bullet.transform.position = spikeFiringPoints[i].position;
                }

                // This hack is here to reset all adjustments the projectile has to its original prefab values. 
                // You cannot immediately call setActive true there for a weird unity bug
                bullet.SetActive(false);

                bullet.transform.localEulerAngles = spikeFiringPoints[i].localEulerAngles;

                bullet.SetActive(true);
            }
        }
        
        // The stage's last boss is reported through a separate notification that takes its
        // transform; any other enemy is reported as an ordinary death.
        if (enemyStatus.isStageLastBoss)
        {
            StageManager.instance.NotifyFinalBossEnemyDeath(this.transform);
        }
        else
        {
            StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);
        }
        
        statusEffectManager.ReactToEnemyDeath();
        dropSystem.DropItems(false);
        // The reset runs after the drops, and the attack manager is reset last with the same
        // status object.
        ResetAfterDeath();
        enemyAttackManager.ResetManager(enemyStatus);
    }
}
