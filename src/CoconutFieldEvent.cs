/*
 * A coconut object that throws three arch projectiles to random points around itself on death,
 * before the base death handling runs.
 */
using UnityEngine;

public class CoconutFieldEvent : FieldEvent
{
    public GameObject coconutProjectilePrefab;

    public float minRange;
    public float maxRange;

    protected override void InitializeEnemy()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        enemyStatus = GetComponent<EnemyStatus>();
        healthManager = GetComponent<EnemyHealthManager>();
        dropSystem = GetComponent<EnemyDropSystem>();
        hitEffectHandler = GetComponentInChildren<EnemyHitEffectHandler>();
        statusEffectManager = GetComponent<EnemyStatusEffectManager>();

        currentEnemyStats = Instantiate(enemyBaseStats);

        healthManager.Initialize(currentEnemyStats, enemyStatus);
        statusEffectManager.Initialize(this);
    }

    void Awake()
    {
        InitializeEnemy();
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();
    }

    public override void ProcessDeath()
    {
        for (int i = 0; i < 3; i++)
        {
            PlayerArchProjectile playerArchProjectile 
                = Instantiate(coconutProjectilePrefab, transform.position, Quaternion.identity).GetComponent<PlayerArchProjectile>();

            float randomX = Random.Range(-1f, 1f);
            float randomY = Random.Range(-1f, 1f);
            // Atan2 takes randomX as its first argument here, and the angle goes to degrees and
            // back through Deg2Rad. With randomX 1 and randomY 0 it gives 90°, so cos is 0 and sin
            // is 1, and the landing point lies straight above at the chosen distance.
            float angle = Mathf.Atan2(randomX, randomY) * 180 / Mathf.PI;
            // The landing distance is drawn between minRange and maxRange.
            float distance = Random.Range(minRange, maxRange);

            Vector3 randomDirection = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * distance,
            transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * distance,
            0);

            playerArchProjectile.DefineProjectileDestination(randomDirection);
            playerArchProjectile.DefineProjectileParameters(100, 0, 0);
        }


        // The projectiles are created at the coconut's position before the base death handling
        // runs.
        base.ProcessDeath();
    }
}
