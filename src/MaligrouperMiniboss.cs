using UnityEngine;

/// <summary>
/// Miniboss that fires pooled projectiles forward and backward along its fire point.
/// </summary>
public class MaligrouperMiniboss : Enemy
{
    private EnemyAttackManager enemyAttackManager;

    public Transform firePointHolder;
    public GameObject projectilePrefab;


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
        CheckAnimation();
        
        ProcessHurt();
        ProcessWait();
        CheckOffScreenStatus();

        enemyAttackManager.CheckAttackCooldown();
        
        enemyAttackManager.HandleEnemyAttack();
    }

    private void FixedUpdate() {
        if (!enemyStatus.isAttacking)
        {
            enemyMovement.Move();
        }
    }

    protected override void ResetAfterDeath()
    {
        base.ResetAfterDeath();
        enemyAttackManager.ResetManager(enemyStatus);
    }

    protected void FireProjectile()
    {
        // Pooled by prefab name; a new projectile is made only when the pool has none free.
        GameObject bullet = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);

        if (bullet == null)
        {
            bullet = Instantiate(projectilePrefab, firePointHolder.position, Quaternion.identity);
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, bullet);
        }
        else
        {
            bullet.transform.position = firePointHolder.position;
        }

        // This hack is here to reset all adjustments the projectile has to its original prefab values. 
        // You cannot immediately call setActive true there for a weird unity bug
        bullet.SetActive(false);
        // The direction comes from the holder's current rotation, so something else must turn the
        // holder to aim.
        Vector3 firingDirection = firePointHolder.transform.right;
        // Set while inactive so the direction is in place before the projectile's enable logic
        // runs.
        bullet.GetComponent<EnemyProjectile>().DefineProjectileDirection(firingDirection);
        bullet.SetActive(true);
    }

    protected void FireBackwardsProjectile()
    {
        GameObject bullet = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);

        if (bullet == null)
        {
            bullet = Instantiate(projectilePrefab, firePointHolder.position, Quaternion.identity);
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, bullet);
        }
        else
        {
            bullet.transform.position = firePointHolder.position;
        }

        // This hack is here to reset all adjustments the projectile has to its original prefab values. 
        // You cannot immediately call setActive true there for a weird unity bug
        bullet.SetActive(false);
        // Exactly opposite the forward shot, along the same axis.
        Vector3 firingDirection = -firePointHolder.transform.right;
        bullet.GetComponent<EnemyProjectile>().DefineProjectileDirection(firingDirection);
        bullet.SetActive(true);
    }
}
