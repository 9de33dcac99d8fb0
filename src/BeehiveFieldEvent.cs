/*
 * A stationary hive that releases a randomly weighted number of bees when it dies, before the base
 * death handling runs. It sets up only health, drops, hit effects and status effects, with no
 * animator or movement.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeehiveFieldEvent : FieldEvent
{
    public List<Transform> beeSpawnPoins = new List<Transform>();
    public GameObject beePrefab;

    public List<float> beeChances = new List<float>();

    public SoundEffectsManager soundEffectsManager;

    protected override void InitializeEnemy()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        enemyStatus = GetComponent<EnemyStatus>();
        healthManager = GetComponent<EnemyHealthManager>();
        dropSystem = GetComponent<EnemyDropSystem>();
        hitEffectHandler = GetComponentInChildren<EnemyHitEffectHandler>();
        statusEffectManager = GetComponent<EnemyStatusEffectManager>();

        // Clones the base stats asset so changes to this hive's stats do not touch the shared
        // asset.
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
        SpawnBees();

        base.ProcessDeath();
    }

    private void SpawnBees()
    {
        float totalChance = 0f;
        int chosenBeeCount = 0;

        for (int i = 0; i < beeChances.Count; i++)
        {
            totalChance += beeChances[i];
        }

        float i_random = Random.Range(0f, totalChance);
        float cumulativeChance = 0f;

        // A weighted pick in which the index of the first cumulative weight above the roll is the
        // bee count; with chances [1, 2, 1] and a roll of 2.5, the sums 1 and then 3 give index 1,
        // so one bee spawns.
        for (int i = 0; i < beeChances.Count; i++)
        {
            cumulativeChance += beeChances[i];

            if (i_random < cumulativeChance)
            {
                chosenBeeCount = i;
                break;
            }
        }

        if (chosenBeeCount > 0)
        {
            soundEffectsManager.PlaySound("event:/SFX/Enemies/Bees");
        }

        // Needs at least chosenBeeCount spawn points, since bee i appears at point i.
        for (int i = 0; i < chosenBeeCount; i++)
        {
            Instantiate(beePrefab, beeSpawnPoins[i].position, Quaternion.identity);
        }
    }
}
