/*
 * Runs one tentacle spawned by the boss. Awake wires up its own components and stats instead of
 * calling InitializeEnemy. The tentacle stays inert until AppearFinish runs; after that, each
 * frame handles hurt, waiting and attacks through EnemyAttackManager. ProcessDeath is the normal
 * kill path, with drops and reactions, while ProcessStageEndDeath only animates the death of a
 * tentacle not yet dead.
 */
using UnityEngine;

public class GreatMaligtopusTentacle : Enemy
{
    public Collider2D touchDamageCollider;

    public Collider2D myCollider;

    private EnemyAttackManager enemyAttackManager;

    private bool isAppearing = true;

    private void Awake()
    {
        enemyStatus = GetComponent<EnemyStatus>();
        healthManager = GetComponent<EnemyHealthManager>();
        dropSystem = GetComponent<EnemyDropSystem>();
        hitEffectHandler = GetComponentInChildren<EnemyHitEffectHandler>();
        statusEffectManager = GetComponent<EnemyStatusEffectManager>();
        rigidBody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // Clones the base stats, so changes made through currentEnemyStats do not alter the shared
        // asset.
        currentEnemyStats = Object.Instantiate(enemyBaseStats);
        healthManager.Initialize(currentEnemyStats, enemyStatus);
        statusEffectManager.Initialize(this);
        enemyAttackManager = GetComponent<EnemyAttackManager>();
        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    private void Start()
    {
    }

    private void Update()
    {
        // While appearing, the tentacle neither takes hurt processing nor attacks.
        if (!isAppearing)
        {
            ProcessHurt();
            ProcessWait();
            enemyAttackManager.CheckAttackCooldown();
            enemyAttackManager.HandleEnemyAttack("Attack");
        }
    }

    private void AppearFinish()
    {
        // The tentacle starts in the waiting status the moment it becomes active.
        enemyStatus.isWaiting = true;
        isAppearing = false;
    }

    private void DeactivateColliders()
    {
        touchDamageCollider.enabled = false;
        myCollider.enabled = false;
    }

    private void ActivateColliders()
    {
        touchDamageCollider.enabled = true;
        myCollider.enabled = true;
    }

    public override void ProcessDeath()
    {
        CameraShake.instance.ShakeCamera(CameraShakeType.Weak);
        animator.Play("Death");
        FoodSystemManager.instance.ReactToEnemyDeath(this);
        statusEffectManager.ReactToEnemyDeath();
        dropSystem.DropItems(false);
    }

    public override void ProcessStageEndDeath()
    {
        // Skips tentacles already killed normally, so they do not replay the death animation or
        // react twice. No drops are made on this path.
        if (!enemyStatus.isDead)
        {
            animator.Play("Death");
            statusEffectManager.ReactToEnemyDeath();
        }
    }
}
