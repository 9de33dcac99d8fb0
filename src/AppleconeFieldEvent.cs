/*
 * Sets up a field-event enemy in Awake by gathering its physics, status, health, drop, hit-effect
 * and status-effect components, then runs the inherited hurt processing every frame.
 */
using UnityEngine;

public class AppleconeFieldEvent : FieldEvent
{
    protected override void InitializeEnemy()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        enemyStatus = GetComponent<EnemyStatus>();
        healthManager = GetComponent<EnemyHealthManager>();
        dropSystem = GetComponent<EnemyDropSystem>();

        hitEffectHandler = GetComponentInChildren<EnemyHitEffectHandler>();
        statusEffectManager = GetComponent<EnemyStatusEffectManager>();

        // Instantiating enemyBaseStats gives this enemy its own copy of the stats asset, so
        // changes made during play stay off the shared asset. The health and status-effect
        // managers are initialized only after that copy exists.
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
}
