/*
 * Exploding enemy that follows the same flow as the green variant, but its explosion spawns only
 * the explosion prefab and no spikes. Explode kills a regular blob and only ends a boss's attack.
 * ProcessDeath spawns the explosion for non-bosses, reports the death, with the final boss
 * reported separately, and resets the enemy for reuse.
 */
using UnityEngine;

public class Maligblob : Enemy
{
    private EnemyAttackManager enemyAttackManager;

    public Transform explosionSpawnPoint;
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
        // Bosses hold still while attacking; regular blobs always move.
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

        if (!isBoss)
        {
            StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);
            statusEffectManager.ReactToEnemyDeath();
            dropSystem.DropItems(false);
            // This path ends a regular blob's life without going through ProcessDeath, so it does
            // its own notify, drop and reset.
            ResetAfterDeath();
            enemyAttackManager.ResetManager(enemyStatus);
        }
        else
        {
            // The boss goes back to walking, and FixedUpdate resumes movement once isAttacking is
            // false.
            enemyStatus.isAttacking = false;
            animator.Play("Walk");
        }
    }

    public override void ProcessDeath()
    {
        CameraShake.instance.ShakeCamera(CameraShakeType.Weak);
        if (!isBoss)
        {
            Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);
        }
        
        // The final stage boss uses its own notification, which takes its transform.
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
        ResetAfterDeath();
        enemyAttackManager.ResetManager(enemyStatus);
    }
}
