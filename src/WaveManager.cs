/*
 * Drives a stage's enemy spawning: StartWaves scales the configured waves for the chosen
 * difficulty, builds per-prefab object pools and totals, and then Update advances a timer and
 * spawns one enemy each time the current wave's interval passes. Regular waves run in order. Once
 * the last one has spawned its quota, the stage either waits for enough kills and runs the
 * area-boss cutscene, or spawns boss waves alongside a looping set of last-wave enemies. Spawn
 * spots are picked on a rectangle around the player and pulled inside the stage limits for ground
 * enemies, and inactive pooled instances are reused. Other code reports deaths through the Notify
 * methods and ends the boss cutscenes by calling the animation-finished methods, which release the
 * waiting coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds all wave state for a stage. Every spawn and cutscene runs as a coroutine on this
/// component, so deactivating or destroying its GameObject stops them part-way.
/// </summary>
public class WaveManager : MonoBehaviour
{
    [Header("Spawn Values")]
    public int ySpawnOffset = 2;
    public int xSpawnOffset = 2;
    /// <summary>
    /// Half-size of the rectangle around the player whose edges enemies appear on: x is the
    /// horizontal half-width, y the vertical half-height.
    /// </summary>
    public Vector2 spawnArea;
    /// <summary>
    /// Ground enemies are kept strictly inside (-x, x) and (-y, y) in world space when possible;
    /// flying enemies ignore these bounds.
    /// </summary>
    public Vector2 stageLimits;
    /// <summary>
    /// Cap on enemies counted as alive. Reaching it sets maxNumberOfEnemiesReached, and Update then
    /// does nothing until deaths bring the count below 80.
    /// </summary>
    private int maxAmountOfEnemies = 80;
    /// <summary>
    /// Raised by each counted spawn and lowered by NotifyEnemyDeath, never below zero; bosses from
    /// SpawnLastBoss and the area boss are not added.
    /// </summary>
    public int currentAmountOfEnemies;
    public bool maxNumberOfEnemiesReached;
    /// <summary>
    /// Counts only deaths that count towards progression; on area-boss stages, reaching
    /// totalEnemyAmount after the last regular wave has been reached triggers the boss.
    /// </summary>
    public int amountOfEnemiesKilled;
    public Character player;

    [Header("Waves Settings")]
    public int currentWaveIndex;
    public int currentEnemiesSpawned;
    /// <summary>
    /// Quota that the current regular wave, or the current lastWaveInfos entry, must spawn before
    /// CheckIfWaveEnded or CheckIfLastWaveEnded moves on.
    /// </summary>
    public int amountOfEnemiesForNextWave;
    /// <summary>
    /// Enables the last-wave spawning that follows the regular waves; without it Update starts no
    /// last-wave enemies, though boss waves still run.
    /// </summary>
    public bool hasLastWaveWithBoss;
    public GameObject lastBossPrefab;
    /// <summary>
    /// Used for last-wave spawns when hasMultipleEnemiesOnWaveWithBoss is false; otherwise
    /// lastWaveInfos is cycled instead.
    /// </summary>
    public WaveInfo lastWaveInfo;
    public bool hasMultipleEnemiesOnWaveWithBoss;

    /// <summary>
    /// Switches the end of the stage from timed boss waves to a single area boss that appears after
    /// enough kills.
    /// </summary>
    public bool isAreaBossStage;
    public bool isAdventurerBoss;
    public GameObject areaBossSpawnCamera;
    public Transform areaBossSpawnPoint;
    /// <summary>
    /// When set, the areaBoss already placed in the scene is activated instead of instantiating
    /// lastBossPrefab.
    /// </summary>
    public bool areaBossIsAlwaysOnStage;
    public Enemy areaBoss;

    private bool isActive;
    /// <summary>
    /// Separate timer for boss waves, so bosses keep their own interval while elapsedTime paces
    /// last-wave enemies.
    /// </summary>
    private float bossWavesElapsedTime;
    private float elapsedTime;
    private float delayBetweenKillSpawn;
    /// <summary>
    /// StartWaves adds every regular wave's interval times its amount onto whatever value this
    /// already holds.
    /// </summary>
    public float stageTime;

    /// <summary>
    /// Total regular-wave enemies after difficulty scaling; it is the denominator of the progress
    /// text.
    /// </summary>
    private int totalEnemyAmount;
    private int amountOfEnemiesSummoned;

    public List<WaveInfo> waves = new List<WaveInfo>();
    public List<WaveInfo> bossWaves = new List<WaveInfo>();
    /// <summary>
    /// Last-wave entries, cycled in order for as long as the stage runs when
    /// hasMultipleEnemiesOnWaveWithBoss is set.
    /// </summary>
    public List<WaveInfo> lastWaveInfos = new List<WaveInfo>();
    private List<Enemy> areaBossLastWaveEnemies = new List<Enemy>();
    public bool isLastWave;
    private bool isAreaBossSpawned;
    /// <summary>
    /// Handshake flags: the cutscene coroutines spin on these until AreaBossSpawnAnimationFinished
    /// or AreaBossDeathAnimationFinished is called.
    /// </summary>
    private bool isWaitingBossSpawnAnimation;
    private bool isWaitingBossDeathAnimation;
    /// <summary>
    /// Child named CameraFocalPoint on the spawned area boss; ProcessAreaBossDeath moves the camera
    /// to it, so SpawnAreaBoss must have set it first.
    /// </summary>
    private Transform areaBossCameraFocalPoint;
    private bool stageHasMoreThanOneBoss;
    private int currentBossWaveIndex;
    private int currentBossesSpawned;
    private int amountOfBossesForNextWave;
    /// <summary>
    /// Compared against bossWaves.Count, which is the number of boss wave entries, not the sum of
    /// their amounts.
    /// </summary>
    private int amountOfBossesKilled;
    private bool isLastBossWave;
    private int currentLastWaveIndex;
    /// <summary>
    /// Set only at the end of SpawnAreaBoss, so area-boss stages spawn no last-wave enemies during
    /// the intro.
    /// </summary>
    private bool canSpawnLastWavesWithAreaBoss;

    /// <summary>
    /// Reset per wave. It marks that the first boss-type enemy of the wave already took the chest
    /// role, so later ones become duplicates.
    /// </summary>
    private bool alreadySpawnedBossThisWave;

    /// <summary>
    /// Pool keyed by prefab name. Each list keeps every instance made for that prefab, active or
    /// not, and an inactive one is taken for reuse.
    /// </summary>
    Dictionary<string, List<GameObject>> enemyPool = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Empty GameObjects named after each pool key and parented to this object; pooled instances
    /// are grouped under them.
    /// </summary>
    List<Transform> enemyPoolHolders = new List<Transform>();

    public void StartWaves(Character _player)
    {
        player = _player;

        amountOfEnemiesKilled = 0;

        isActive = true;

        // Must run before the totals loop and DefineNewWaveParameters, so stage time, enemy total
        // and the first wave quota use the scaled values. Example: Hard turns a wave of 5 every
        // 0.5 s into 10 every 0.2 s.
        AdaptForDifficultySetting();

        // Needs at least one regular wave, since DefineNewWaveParameters reads waves[0].
        currentWaveIndex = 0;
        DefineNewWaveParameters();

        // Example: waves of (0.5 s, 10) and (1 s, 4) add 9 s to stageTime and 14 to
        // totalEnemyAmount. Pools are made up front per distinct prefab name, so waves that repeat
        // a prefab share one pool.
        for (int i = 0; i < waves.Count; i++)
        {
            stageTime += waves[i].timeBetweenSpawns * waves[i].spawnInfo.amount;
            totalEnemyAmount += waves[i].spawnInfo.amount;

            if (!enemyPool.ContainsKey(waves[i].spawnInfo.enemyPrefab.name))
            {
                enemyPool.Add(waves[i].spawnInfo.enemyPrefab.name, new List<GameObject>());
                GameObject enemyObjectHolder = new GameObject(waves[i].spawnInfo.enemyPrefab.name);
                enemyObjectHolder.transform.parent = transform;
                enemyPoolHolders.Add(enemyObjectHolder.transform);
            }
        }

        // Last-wave prefabs get pools too, from the list or the single entry depending on
        // hasMultipleEnemiesOnWaveWithBoss. Boss-wave prefabs get none, because SpawnLastBoss
        // instantiates directly.
        if (hasLastWaveWithBoss)
        {
            if (hasMultipleEnemiesOnWaveWithBoss)
            {
                for (int i = 0; i < lastWaveInfos.Count; i++)
                {
                    if (!enemyPool.ContainsKey(lastWaveInfos[i].spawnInfo.enemyPrefab.name))
                    {
                        enemyPool.Add(lastWaveInfos[i].spawnInfo.enemyPrefab.name, new List<GameObject>());
                        GameObject enemyObjectHolder = new GameObject(lastWaveInfos[i].spawnInfo.enemyPrefab.name);
                        enemyObjectHolder.transform.parent = transform;
                        enemyPoolHolders.Add(enemyObjectHolder.transform);
                    }
                }
            }
            else
            {
                if (!enemyPool.ContainsKey(lastWaveInfo.spawnInfo.enemyPrefab.name))
                {
                    enemyPool.Add(lastWaveInfo.spawnInfo.enemyPrefab.name, new List<GameObject>());
                    GameObject enemyObjectHolder = new GameObject(lastWaveInfo.spawnInfo.enemyPrefab.name);
                    enemyObjectHolder.transform.parent = transform;
                    enemyPoolHolders.Add(enemyObjectHolder.transform);
                }
            }
        }

        // Progress starts at 0 out of the scaled total.
        GameplayUIManager.instance.UpdateStageProgressText(isAreaBossStage, " " + 0 + "/" + totalEnemyAmount.ToString());

        if (bossWaves.Count > 1)
        {
            stageHasMoreThanOneBoss = true;
        }

        if (GameplayManager.instance.GetCurrentDifficultySetting() == DifficultySetting.Explorer)
        {
            GameplayUIManager.instance.UpdateStageProgressTextToExplorer();
        }
    }

    public void StopWaves()
    {
        isActive = false;
    }

    public void ResumeWaves()
    {
        isActive = true;
    }

    /// <summary>
    /// Runs once per frame while active. Each branch starts at most one regular or last-wave spawn
    /// per frame, and the early returns skip the rest of that frame's checks.
    /// </summary>
    void Update()
    {
        if (isActive)
        {
            // At the cap the method returns before elapsedTime advances, so time spent at the cap
            // does not build up extra spawns.
            if (maxNumberOfEnemiesReached)
            {
                if (currentAmountOfEnemies < maxAmountOfEnemies)
                {
                    maxNumberOfEnemiesReached = false;
                }
                else
                {
                    return;
                }
            }

            // elapsedTime grows in every branch, including while an area-boss stage waits for
            // kills. It is reset only when a spawn fires or a wave change resets it.
            elapsedTime += Time.deltaTime;

            if (isLastWave)
            {
                if (isAreaBossStage)
                {
                    // SpawnAreaBoss sets isAreaBossSpawned before its first yield, so this branch
                    // starts it only once.
                    if (!isAreaBossSpawned)
                    {
                        // Kills, not spawns, trigger the area boss. With 14 scaled enemies, the
                        // boss starts on the first Update after the 14th counted death.
                        if (amountOfEnemiesKilled >= totalEnemyAmount)
                        {
                            StartCoroutine(SpawnAreaBoss());
                            return;
                        }
                    }
                    else
                    {
                        if (canSpawnLastWavesWithAreaBoss)
                        {
                            if (hasLastWaveWithBoss)
                            {
                                if (hasMultipleEnemiesOnWaveWithBoss)
                                {
                                    if (elapsedTime > lastWaveInfos[currentLastWaveIndex].timeBetweenSpawns)
                                    {
                                        elapsedTime = 0f;
                                        StartCoroutine(SpawnEnemy());
                                        return;
                                    }
                                }
                                else
                                {
                                    if (elapsedTime > lastWaveInfo.timeBetweenSpawns)
                                    {
                                        elapsedTime = 0f;
                                        StartCoroutine(SpawnEnemy());
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    //BOSS WAVES
                    if (!isLastBossWave)
                    {
                        // Boss waves use their own timer. Once the last boss wave entry has
                        // spawned its quota, isLastBossWave stops further bosses while last-wave
                        // enemies keep coming.
                        bossWavesElapsedTime += Time.deltaTime;
                        if (bossWavesElapsedTime > bossWaves[currentBossWaveIndex].timeBetweenSpawns)
                        {
                            bossWavesElapsedTime = 0f;
                            StartCoroutine(SpawnLastBoss());
                        }
                    }
                    
                    //LAST WAVES
                    if (hasLastWaveWithBoss)
                    {
                        if (hasMultipleEnemiesOnWaveWithBoss)
                        {
                            if (elapsedTime > lastWaveInfos[currentLastWaveIndex].timeBetweenSpawns)
                            {
                                elapsedTime = 0f;
                                StartCoroutine(SpawnEnemy());
                                return;
                            }
                        }
                        else
                        {
                            if (elapsedTime > lastWaveInfo.timeBetweenSpawns)
                            {
                                elapsedTime = 0f;
                                StartCoroutine(SpawnEnemy());
                                return;
                            }
                        }
                    }
                }               
            }
            else
            {
                // The comparison is strict: with an interval of 0, a spawn fires on every frame
                // that has a positive deltaTime.
                if (elapsedTime > waves[currentWaveIndex].timeBetweenSpawns)
                {
                    elapsedTime = 0f;
                    StartCoroutine(SpawnEnemy());
                }
            }
        }
    }

    /// <summary>
    /// For enemies spawned on request by other code. They count towards the alive cap but not
    /// towards wave quotas or progress.
    /// </summary>
    public void SpawnNewEnemy(GameObject enemyPrefab)
    {
        StartCoroutine(SpawnSpecificEnemy(enemyPrefab));
    }

    /// <summary>
    /// Same as SpawnNewEnemy, but the enemy goes to the given world position with no stage-limit
    /// adjustment.
    /// </summary>
    public void SpawnNewEnemyAtLocation(GameObject enemyPrefab, Vector3 position)
    {
        StartCoroutine(SpawnSpecificEnemyAtLocation(enemyPrefab, position));
    }

    /// <summary>
    /// Resets the per-wave counters for the wave at currentWaveIndex. It is called from StartWaves
    /// and whenever CheckIfWaveEnded moves to a next regular wave.
    /// </summary>
    protected void DefineNewWaveParameters()
    {
        currentEnemiesSpawned = 0;
        elapsedTime = 0f;
        alreadySpawnedBossThisWave = false;

        amountOfEnemiesForNextWave = waves[currentWaveIndex].spawnInfo.amount;
    }

    /// <summary>
    /// Same reset for the current lastWaveInfos entry; the shared currentEnemiesSpawned and
    /// amountOfEnemiesForNextWave now track that entry.
    /// </summary>
    protected void DefineNewLastWaveParameters()
    {
        currentEnemiesSpawned = 0;
        elapsedTime = 0f;
        alreadySpawnedBossThisWave = false;

        amountOfEnemiesForNextWave = lastWaveInfos[currentLastWaveIndex].spawnInfo.amount;
    }

    protected void DefineNewBossWaveParameters()
    {
        currentBossesSpawned = 0;
        bossWavesElapsedTime = 0f;

        amountOfBossesForNextWave = bossWaves[currentBossWaveIndex].spawnInfo.amount;
    }

    /// <summary>
    /// Reports one enemy death. The flag lets some enemies die without moving stage progress while
    /// still freeing room under the cap.
    /// </summary>
    public void NotifyEnemyDeath(bool doesNotCountTowardsStageProgression)
    {
        currentAmountOfEnemies--;
        // The clamp keeps the count at zero if more deaths are reported than counted spawns.
        if (currentAmountOfEnemies < 0)
        {
            currentAmountOfEnemies = 0;
        }

        if (!doesNotCountTowardsStageProgression)
        {
            amountOfEnemiesKilled++;

            // On area-boss stages the progress text shows kills instead of spawns, and it stops
            // updating once the boss is out.
            if (isAreaBossStage && !isAreaBossSpawned)
            {
                GameplayUIManager.instance.UpdateStageProgressText(isAreaBossStage, " " + amountOfEnemiesKilled + "/" + totalEnemyAmount.ToString());
            }
        }
    }

    /// <summary>
    /// Ends a boss-wave stage once as many bosses have died as there are bossWaves entries.
    /// Example: two entries, each with amount 1, end on the second death.
    /// </summary>
    public void NotifyLastBossDeath(Transform bossTransform)
    {
        amountOfBossesKilled++;
        if (amountOfBossesKilled >= bossWaves.Count)
        {
            // Stopping here keeps Update from spawning more last-wave enemies while the effect and
            // chest appear at the last boss's position.
            isActive = false;
            elapsedTime = 0f;

            StageManager.instance.PlayLastBossDeathEffect(bossTransform);
            StageManager.instance.SpawnEndOfStageChest(bossTransform);

            //KILL EVERYTHING ELSE
            StageManager.instance.KillAllEnemies();
        }
    }

    /// <summary>
    /// Ends an Explorer run without a boss: spawning stops and the end effect plays on the player.
    /// </summary>
    public void FinishForExplorerMode()
    {
        isActive = false;

        StageManager.instance.PlayLastBossDeathEffect(StageManager.instance.player.transform);

        StageManager.instance.KillAllEnemies();

        //KILL EVERYTHING ELSE
        StageManager.instance.KillAllEnemies();
    }

    /// <summary>
    /// Spawning stops and the field is cleared before the death cutscene starts.
    /// </summary>
    public void NotifyAreaBossDeath()
    {
        isActive = false;

        StageManager.instance.KillAllEnemies();

        StartCoroutine(ProcessAreaBossDeath());
    }

    /// <summary>
    /// Moves an existing enemy to a new spot on the rectangle around the player, using the same
    /// placement rules as SpawnEnemy.
    /// </summary>
    public void RepositionEnemy(Transform enemyTransform)
    {
        StartCoroutine(DefineNewPositionForEnemy(enemyTransform));
    }

    IEnumerator DefineNewPositionForEnemy(Transform enemyTransform)
    {
        bool isFlying = enemyTransform.GetComponent<Enemy>().enemyBaseStats.isFlyingEnemy;

        //calculate spawn position randomly defining if its gonna be x or y using randomness
        float x;
        float y;
        // +1 puts the enemy on the top or right edge, -1 on the bottom or left.
        float xOrYMultiplier = Random.Range(0f, 1f) > 0.5f ? 1 : -1;

        //Y
        if (Random.Range(0f, 1f) > 0.5f)
        {
            x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
            if (!isFlying)
            {
                // Ground enemies reroll x until it lies strictly inside the stage limits.
                while (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
                }
            }

            // Example: player y 3, spawnArea.y 6, multiplier -1 and an offset draw of 1.5 give y =
            // -6 + 3 - 1.5 = -4.5.
            y = (spawnArea.y * xOrYMultiplier) + player.transform.position.y;
            y += Random.Range(0f, ySpawnOffset) * xOrYMultiplier;

            if (!isFlying)
            {
                // A ground enemy out of bounds on the edge axis flips to the opposite side of the
                // player at the same distance. Example: player y 8 and y 14 with a limit of 10
                // give a distance of 6, so y becomes 8 - 6 = 2.
                if (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    float yDistanceFromPlayer = Mathf.Abs(y - player.transform.position.y);
                    y = player.transform.position.y + (yDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }
        //X
        else
        {
            y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
            if (!isFlying)
            {
                while (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
                }
            }

            x = (spawnArea.x * xOrYMultiplier) + player.transform.position.x;
            x += Random.Range(0f, xSpawnOffset) * xOrYMultiplier;

            if (!isFlying)
            {
                if (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    float xDistanceFromPlayer = Mathf.Abs(x - player.transform.position.x);
                    x = player.transform.position.x + (xDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }


        Vector2 enemySpawnPos = new Vector2(x, y);

        enemyTransform.position = enemySpawnPos;

        // The position is set before the only yield, so the move happens in the same frame
        // RepositionEnemy is called.
        yield return null;
    }

    /// <summary>
    /// Spawns one enemy for the current regular wave or last-wave entry: it takes an inactive
    /// pooled instance or makes a new one, places it, then updates counts and checks for a wave
    /// change. All of this runs before the only yield, so StartCoroutine completes it at once.
    /// </summary>
    IEnumerator SpawnEnemy()
    {
        GameObject enemy = null;

        // Update reaches the last-wave path only when hasLastWaveWithBoss is set.
        if (isLastWave)
        {
            if (hasLastWaveWithBoss)
            {
                if (hasLastWaveWithBoss)
                {
                    if (hasMultipleEnemiesOnWaveWithBoss)
                    {
                        enemy = GetEnemyFromPool(lastWaveInfos[currentLastWaveIndex].spawnInfo.enemyPrefab.name);
                        if (enemy == null)
                        {
                            // New instances are created far off-screen and kept inactive until
                            // placed, so they never appear at the origin; AddEnemyToPool parents
                            // them under their holder.
                            enemy = Instantiate(lastWaveInfos[currentLastWaveIndex].spawnInfo.enemyPrefab, new Vector3(10000000, 0, 0), Quaternion.identity);
                            AddEnemyToPool(lastWaveInfos[currentLastWaveIndex].spawnInfo.enemyPrefab.name, enemy);
                            enemy.SetActive(false);
                        }
                        else
                        {
                            // Reused instances are reset through RessurectEnemy before being
                            // placed.
                            enemy.GetComponent<Enemy>().RessurectEnemy();
                        }

                        enemy.GetComponent<Enemy>().DefineAsLastWaveEnemy();
                    }
                    else
                    {
                        enemy = GetEnemyFromPool(lastWaveInfo.spawnInfo.enemyPrefab.name);
                        if (enemy == null)
                        {
                            enemy = Instantiate(lastWaveInfo.spawnInfo.enemyPrefab, new Vector3(10000000, 0, 0), Quaternion.identity);
                            AddEnemyToPool(lastWaveInfo.spawnInfo.enemyPrefab.name, enemy);
                            enemy.SetActive(false);
                        }
                        else
                        {
                            enemy.GetComponent<Enemy>().RessurectEnemy();
                        }

                        enemy.GetComponent<Enemy>().DefineAsLastWaveEnemy();
                    }
                }
            }
        }
        else
        {
            enemy = GetEnemyFromPool(waves[currentWaveIndex].spawnInfo.enemyPrefab.name);
            Enemy enemyComponent;
            if (enemy == null)
            {
                enemy = Instantiate(waves[currentWaveIndex].spawnInfo.enemyPrefab, new Vector3(10000000, 0, 0), Quaternion.identity);
                AddEnemyToPool(waves[currentWaveIndex].spawnInfo.enemyPrefab.name, enemy);
                enemy.SetActive(false);
                enemyComponent = enemy.GetComponent<Enemy>();
            }
            else
            {
                enemyComponent = enemy.GetComponent<Enemy>();
                enemyComponent.RessurectEnemy();
            }

            //DEFINE BOSS ON WAVE AND CHEST INDEX
            if (!alreadySpawnedBossThisWave)
            {
                if (enemyComponent.isBoss)
                {
                    enemyComponent.GetChestIndex();
                    alreadySpawnedBossThisWave = true;
                }
            }
            else
            {
                if (enemyComponent.isBoss)
                {
                    enemy.GetComponent<Enemy>().DefineAsDuplicatedBoss();
                }
            }
        }

        bool isFlying = enemy.GetComponent<Enemy>().enemyBaseStats.isFlyingEnemy;
        // Immobile enemies skip the random outward offset and sit exactly on the rectangle edge.
        bool isImmobile = enemy.GetComponent<Enemy>().enemyBaseStats.isImmobileEnemy;

        float x;
        float y;
        float xOrYMultiplier = Random.Range(0f, 1f) > 0.5f ? 1 : -1;

        //Y
        if (Random.Range(0f, 1f) > 0.5f)
        {
            x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
            // Unlike RepositionEnemy, rerolls stop after eleven tries, and the last x is then kept
            // even if it is outside the limits.
            int tries = 0;
            if (!isFlying)
            {
                while (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    if (tries > 10)
                    {
                        break;
                    }
                    x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
                    tries++;
                }
            }

            y = (spawnArea.y * xOrYMultiplier) + player.transform.position.y;
            if (!isImmobile)
            {
                y += Random.Range(0f, ySpawnOffset) * xOrYMultiplier;
            }

            if (!isFlying)
            {
                if (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    float yDistanceFromPlayer = Mathf.Abs(y - player.transform.position.y);
                    y = player.transform.position.y + (yDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }
        //X
        else
        {
            y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
            int tries = 0;
            if (!isFlying)
            {
                while (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    if (tries > 10)
                    {
                        break;
                    }
                    y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
                    tries++;
                }
            }

            x = (spawnArea.x * xOrYMultiplier) + player.transform.position.x;
            if (!isImmobile)
            {
                x += Random.Range(0f, xSpawnOffset) * xOrYMultiplier;
            }
            

            if (!isFlying)
            {
                if (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    float xDistanceFromPlayer = Mathf.Abs(x - player.transform.position.x);
                    x = player.transform.position.x + (xDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }


        Vector2 enemySpawnPos = new Vector2(x, y);

        // Last-wave enemies count towards a quota only with a list of entries; with the single
        // lastWaveInfo there is no quota and the entry never changes.
        if (isLastWave)
        { 
            if (hasLastWaveWithBoss)
            {
                if (hasLastWaveWithBoss)
                {
                    enemy.transform.position = enemySpawnPos;
                    enemy.SetActive(true);

                    if (hasMultipleEnemiesOnWaveWithBoss)
                    {
                        currentEnemiesSpawned++;

                        CheckIfLastWaveEnded();
                    }
                }
            }
        }
        else
        {
            enemy.transform.position = enemySpawnPos;
            enemy.SetActive(true);

            currentEnemiesSpawned++;
            amountOfEnemiesSummoned++;
            // On normal stages, progress counts spawns. Example: 7 of 14 spawned shows " 7/14".
            if (!isAreaBossStage)
            {
                GameplayUIManager.instance.UpdateStageProgressText(isAreaBossStage, " " + amountOfEnemiesSummoned + "/" + totalEnemyAmount.ToString());
            }

            // Checked after the counters update, so the spawn that fills the quota switches the
            // wave at once.
            CheckIfWaveEnded();
        }
        // Regular and last-wave spawns both count towards the alive cap.
        currentAmountOfEnemies++;

        if (currentAmountOfEnemies >= maxAmountOfEnemies)
        {
            maxNumberOfEnemiesReached = true;
        }

        yield return null;
    }

    IEnumerator SpawnEnemyWithDelay()
    {
        yield return new WaitForSeconds(waves[currentWaveIndex].timeBetweenSpawns / 2);

        GameObject enemy = null;

        if (isLastWave)
        {
            if (hasLastWaveWithBoss)
            {
                if (hasLastWaveWithBoss)
                {
                    enemy = Instantiate(lastWaveInfo.spawnInfo.enemyPrefab, new Vector3(10000000, 0, 0), Quaternion.identity);
                    enemy.GetComponent<Enemy>().DefineAsLastWaveEnemy();
                    enemy.SetActive(false);
                }
            }
        }
        else
        {
            enemy = Instantiate(waves[currentWaveIndex].spawnInfo.enemyPrefab, new Vector3(10000000, 0, 0), Quaternion.identity);
            enemy.SetActive(false);
        }

        bool isFlying = enemy.GetComponent<Enemy>().enemyBaseStats.isFlyingEnemy;
        float x;
        float y;
        float xOrYMultiplier = Random.Range(0f, 1f) > 0.5f ? 1 : -1;

        //Y
        if (Random.Range(0f, 1f) > 0.5f)
        {
            x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
            int tries = 0;
            if (!isFlying)
            {
                while (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    if (tries > 10)
                    {
                        break;
                    }
                    x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
                    tries++;
                }
            }

            y = (spawnArea.y * xOrYMultiplier) + player.transform.position.y;
            y += Random.Range(0f, ySpawnOffset) * xOrYMultiplier;

            if (!isFlying)
            {
                if (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    float yDistanceFromPlayer = Mathf.Abs(y - player.transform.position.y);
                    y = player.transform.position.y + (yDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }
        //X
        else
        {
            y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
            int tries = 0;
            if (!isFlying)
            {
                while (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    if (tries > 10)
                    {
                        break;
                    }
                    y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
                    tries++;
                }
            }

            x = (spawnArea.x * xOrYMultiplier) + player.transform.position.x;
            x += Random.Range(0f, xSpawnOffset) * xOrYMultiplier;

            if (!isFlying)
            {
                if (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    float xDistanceFromPlayer = Mathf.Abs(x - player.transform.position.x);
                    x = player.transform.position.x + (xDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }


        Vector2 enemySpawnPos = new Vector2(x, y);

        if (isLastWave)
        {
            if (hasLastWaveWithBoss)
            {
                if (hasLastWaveWithBoss)
                {
                    enemy.transform.position = enemySpawnPos;
                    enemy.transform.parent = transform;
                    enemy.SetActive(true);
                }
            }
        }
        else
        {
            enemy.transform.position = enemySpawnPos;
            enemy.transform.parent = transform;
            enemy.SetActive(true);

            currentEnemiesSpawned++;

            CheckIfWaveEnded();
        }


        yield return null;
    }

    /// <summary>
    /// Coroutine behind SpawnNewEnemy: a pooled spawn with a chest index and a fixed outward offset
    /// of 0 to 2 units, on the same rectangle around the player.
    /// </summary>
    IEnumerator SpawnSpecificEnemy(GameObject enemyPrefab)
    {
        GameObject enemy = null;
        enemy = GetEnemyFromPool(enemyPrefab.name);
        if (enemy == null)
        {
            enemy = Instantiate(enemyPrefab, new Vector3(10000000, 0, 0), Quaternion.identity);
            AddEnemyToPool(enemyPrefab.name, enemy);
            enemy.SetActive(false);
        }
        else
        {
            enemy.GetComponent<Enemy>().RessurectEnemy();
        }
        // Every on-request spawn gets a chest index, with no per-wave duplicate check.
        enemy.GetComponent<Enemy>().GetChestIndex();


        bool isFlying = enemy.GetComponent<Enemy>().enemyBaseStats.isFlyingEnemy;

        float x;
        float y;
        float xOrYMultiplier = Random.Range(0f, 1f) > 0.5f ? 1 : -1;

        //Y
        if (Random.Range(0f, 1f) > 0.5f)
        {
            x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
            if (!isFlying)
            {
                while (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
                }
            }

            y = (spawnArea.y * xOrYMultiplier) + player.transform.position.y;
            y += Random.Range(0f, 2f) * xOrYMultiplier;

            if (!isFlying)
            {
                if (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    float yDistanceFromPlayer = Mathf.Abs(y - player.transform.position.y);
                    y = player.transform.position.y + (yDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }
        //X
        else
        {
            y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
            if (!isFlying)
            {
                while (y <= -stageLimits.y || y >= stageLimits.y)
                {
                    y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
                }
            }

            x = (spawnArea.x * xOrYMultiplier) + player.transform.position.x;
            x += Random.Range(0f, 2f) * xOrYMultiplier;

            if (!isFlying)
            {
                if (x <= -stageLimits.x || x >= stageLimits.x)
                {
                    float xDistanceFromPlayer = Mathf.Abs(x - player.transform.position.x);
                    x = player.transform.position.x + (xDistanceFromPlayer * (xOrYMultiplier * -1));
                }
            }
        }


        Vector2 enemySpawnPos = new Vector2(x, y);

        enemy.transform.position = enemySpawnPos;
        enemy.SetActive(true);

        currentAmountOfEnemies++;

        if (currentAmountOfEnemies >= maxAmountOfEnemies)
        {
            maxNumberOfEnemiesReached = true;
        }

        yield return null;
    }

    IEnumerator SpawnSpecificEnemyAtLocation(GameObject enemyPrefab, Vector3 position)
    {
        GameObject enemy = null;
        enemy = GetEnemyFromPool(enemyPrefab.name);
        if (enemy == null)
        {
            enemy = Instantiate(enemyPrefab, new Vector3(10000000, 0, 0), Quaternion.identity);
            AddEnemyToPool(enemyPrefab.name, enemy);
            enemy.SetActive(false);
        }
        else
        {
            enemy.GetComponent<Enemy>().RessurectEnemy();
        }
        // Unlike SpawnSpecificEnemy, the given position is used as is.
        enemy.GetComponent<Enemy>().GetChestIndex();

        enemy.transform.position = position;
        enemy.SetActive(true);

        currentAmountOfEnemies++;

        if (currentAmountOfEnemies >= maxAmountOfEnemies)
        {
            maxNumberOfEnemiesReached = true;
        }

        yield return null;
    }

    /// <summary>
    /// Places and creates one boss from the current boss wave entry. Bosses bypass the pool and the
    /// alive cap, and the stage limits are applied on both axes whether or not the boss flies.
    /// </summary>
    IEnumerator SpawnLastBoss()
    {
        //Determine position for enemy

        //calculate spawn position randomly defining if its gonna be x or y using randomness
        float x;
        float y;
        float xOrYMultiplier = Random.Range(0f, 1f) > 0.5f ? 1 : -1;

        //Y
        if (Random.Range(0f, 1f) > 0.5f)
        {
            x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
            while (x <= -stageLimits.x || x >= stageLimits.x)
            {
                x = Random.Range(-spawnArea.x, spawnArea.x) + player.transform.position.x;
            }

            y = (spawnArea.y * xOrYMultiplier) + player.transform.position.y;
            y += Random.Range(0f, 2f) * xOrYMultiplier;

            if (y <= -stageLimits.y || y >= stageLimits.y)
            {
                float yDistanceFromPlayer = Mathf.Abs(y - player.transform.position.y);
                y = player.transform.position.y + (yDistanceFromPlayer * (xOrYMultiplier * -1));
            }
        }
        //X
        else
        {
            y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
            while (y <= -stageLimits.y || y >= stageLimits.y)
            {
                y = Random.Range(-spawnArea.y, spawnArea.y) + player.transform.position.y;
            }

            x = (spawnArea.x * xOrYMultiplier) + player.transform.position.x;
            x += Random.Range(0f, 2f) * xOrYMultiplier;

            if (x <= -stageLimits.x || x >= stageLimits.x)
            {
                float xDistanceFromPlayer = Mathf.Abs(x - player.transform.position.x);
                x = player.transform.position.x + (xDistanceFromPlayer * (xOrYMultiplier * -1));
            }
        }

        Vector2 enemySpawnPos = new Vector2(x, y);

        // Instantiated straight at the chosen spot and parented under this object, then marked
        // with DefineAsLastStageBoss right after creation.
        Enemy enemy = Instantiate(bossWaves[currentBossWaveIndex].spawnInfo.enemyPrefab, enemySpawnPos, Quaternion.identity).GetComponent<Enemy>();
        enemy.transform.parent = transform;
        enemy.DefineAsLastStageBoss();

        // Counting here lets CheckIfBossWaveEnded move to the next boss wave entry once the
        // current one's amount is reached.
        currentBossesSpawned++;
        CheckIfBossWaveEnded();

        yield return null;
    }

    /// <summary>
    /// Moves to the next regular wave once the current one's quota is met.
    /// </summary>
    protected void CheckIfWaveEnded()
    {
        if (currentEnemiesSpawned >= amountOfEnemiesForNextWave)
        {
            currentWaveIndex++;
            // Past the end, the index stays on the final wave and isLastWave flips. Example: with
            // three waves, after index 2 fills, currentWaveIndex stays 2 and Update switches to
            // last-wave logic.
            if (currentWaveIndex >= waves.Count)
            {
                currentWaveIndex = waves.Count - 1;
                isLastWave = true;

                currentEnemiesSpawned = 0;
                elapsedTime = 0f;

                // Area-boss stages set up nothing here, because Update waits for kills. Boss-wave
                // stages set up last-wave and boss-wave counters, and the first boss spawns at
                // once instead of waiting a boss interval.
                if (!isAreaBossStage)
                {
                    if (hasLastWaveWithBoss && hasMultipleEnemiesOnWaveWithBoss)
                    {
                        DefineNewLastWaveParameters();
                    }
                    DefineNewBossWaveParameters();

                    StartCoroutine(SpawnLastBoss());
                }
            }
            else
            {
                DefineNewWaveParameters();
            }
        }
    }

    /// <summary>
    /// Cycles lastWaveInfos: after the final entry it wraps to 0, so last waves repeat until the
    /// stage ends. Example: with 3 entries the order is 0, 1, 2, 0, 1 and so on.
    /// </summary>
    protected void CheckIfLastWaveEnded()
    {
        if (currentEnemiesSpawned >= amountOfEnemiesForNextWave)
        {
            currentLastWaveIndex++;
            if (currentLastWaveIndex >= lastWaveInfos.Count)
            {
                currentLastWaveIndex = 0;
            }

            DefineNewLastWaveParameters();
        }
    }

    /// <summary>
    /// After the final boss wave entry, the index stays on it and isLastBossWave stops the boss
    /// timer in Update.
    /// </summary>
    protected void CheckIfBossWaveEnded()
    {
        if (currentBossesSpawned >= amountOfBossesForNextWave)
        {
            currentBossWaveIndex++;
            if (currentBossWaveIndex >= bossWaves.Count)
            {
                currentBossWaveIndex = bossWaves.Count - 1;
                isLastBossWave = true;
            }
            else
            {
                DefineNewBossWaveParameters();
            }
        }
    }

    /// <summary>
    /// Releases the wait loop in SpawnAreaBoss once the area boss's spawn animation has ended.
    /// </summary>
    public void AreaBossSpawnAnimationFinished()
    {
        isWaitingBossSpawnAnimation = false;
    }

    /// <summary>
    /// Lets other code check whether the spawn cutscene is still waiting on the animation.
    /// </summary>
    public bool IsWaitingBossSpawnAnimation()
    {
        return isWaitingBossSpawnAnimation;
    }

    /// <summary>
    /// Area-boss intro cutscene. The field is cleared and isAreaBossSpawned is set before the first
    /// yield, so Update stops triggering the cutscene and the kill progress text stops updating.
    /// </summary>
    IEnumerator SpawnAreaBoss()
    {
        

        StageManager.instance.KillAllEnemies();

        isAreaBossSpawned = true;

        yield return new WaitForSeconds(1f);

        // Waits out any level-up so the cutscene does not start during it.
        while (StageManager.instance.player.IsLevelingUp())
        {
            yield return null;
        }

        //Pause Gameplay and Timer
        StageManager.instance.PrepareCharacterForEvent();

        //stop music
        StageManager.instance.StopStageMusic();

        //focus camera on boss location
        areaBossSpawnCamera.SetActive(true);

        //Show boss spawn ui (warning)
        GameplayUIManager.instance.ShowAreaBossWarningUI();

        // The warning shows for 3.2 s, followed by 1 s more before the boss appears.
        yield return new WaitForSeconds(3.2f);

        GameplayUIManager.instance.HideAreaBossWarningUI();

        yield return new WaitForSeconds(1f);

        //spawn boss
        Enemy areaBossSpawned;

        if (areaBossIsAlwaysOnStage)
        {
            areaBossSpawned = areaBoss;
            areaBossSpawned.ActivateEnemy();
        }
        else
        {
            areaBossSpawned = Instantiate(lastBossPrefab, areaBossSpawnPoint.position, Quaternion.identity).GetComponent<Enemy>();
        }

        areaBossSpawned.transform.parent = transform;
        areaBossSpawned.DefineAsLastStageBoss();
        // The boss needs a direct child named CameraFocalPoint, because ProcessAreaBossDeath reads
        // its position later.
        areaBossCameraFocalPoint = areaBossSpawned.transform.Find("CameraFocalPoint");

        //play boss spawn animation on area boss
        isWaitingBossSpawnAnimation = true;
        // Blocks here until AreaBossSpawnAnimationFinished is called. Until then the intro does
        // not finish and last-wave spawning does not start.
        while (isWaitingBossSpawnAnimation)
        {
            yield return null;
        }

        //revert camera location
        areaBossSpawnCamera.SetActive(false);

        yield return new WaitForSeconds(1f);

        //start/resume waves
        StageManager.instance.StartStageMusic();

        StageManager.instance.ReactivateCharacter();

        //start spawning waves
        canSpawnLastWavesWithAreaBoss = true;
    }

    /// <summary>
    /// Releases the wait loop in ProcessAreaBossDeath.
    /// </summary>
    public void AreaBossDeathAnimationFinished()
    {
        isWaitingBossDeathAnimation = false;
    }

    /// <summary>
    /// Assumes the key already exists, which holds because each caller has just called
    /// GetEnemyFromPool for the same name. The new instance is moved under the holder with the
    /// matching name.
    /// </summary>
    void AddEnemyToPool(string enemyName, GameObject newEnemy)
    {
        enemyPool[enemyName].Add(newEnemy);

        for (int i = 0; i < enemyPoolHolders.Count; i++)
        {
            if (enemyPoolHolders[i].gameObject.name == enemyName)
            {
                newEnemy.transform.parent = enemyPoolHolders[i];
            }
        }
    }

    /// <summary>
    /// Creates the pool and holder for a name seen for the first time. It then returns the first
    /// entry that still exists and is inactive, or null when every entry is in use or none exist.
    /// Destroyed objects compare equal to null in Unity, so they are skipped but stay in the list.
    /// </summary>
    GameObject GetEnemyFromPool(string enemyName)
    {
        if (!enemyPool.ContainsKey(enemyName))
        {
            enemyPool.Add(enemyName, new List<GameObject>());
            GameObject enemyObjectHolder = new GameObject(enemyName);
            enemyObjectHolder.transform.parent = transform;
            enemyPoolHolders.Add(enemyObjectHolder.transform);
        }
        if (enemyPool[enemyName].Count > 0)
        {
            for (int i = 0; i < enemyPool[enemyName].Count; i++)
            {
                if (enemyPool[enemyName][i] != null)
                {
                    if (!enemyPool[enemyName][i].activeInHierarchy)
                    {
                        return enemyPool[enemyName][i];
                    }
                }
            }

            return null;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Area-boss death cutscene. The spawn camera moves to the focal point while keeping its own z,
    /// and the coroutine waits for AreaBossDeathAnimationFinished before handing control back, with
    /// 1 s pauses around the camera switch.
    /// </summary>
    IEnumerator ProcessAreaBossDeath()
    {
        //StopStageMusic
        StageManager.instance.StopStageMusic();

        //Pause Gameplay and Timer
        StageManager.instance.PrepareCharacterForEvent();

        //Change the camera 
        areaBossSpawnCamera.transform.position = new Vector3(areaBossCameraFocalPoint.position.x, areaBossCameraFocalPoint.position.y, areaBossSpawnCamera.transform.position.z);
        areaBossSpawnCamera.SetActive(true);

        //play boss death animation on area boss
        isWaitingBossDeathAnimation = true;
        while (isWaitingBossDeathAnimation)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        //Change the camera back
        areaBossSpawnCamera.SetActive(false);

        yield return new WaitForSeconds(1f);

        //Resume gameplay
        StageManager.instance.ReactivateCharacter();
    }

    /// <summary>
    /// Scales the regular waves once at stage start. lastWaveInfos and bossWaves are left as they
    /// are, and Normal or any other setting, Explorer included, changes nothing.
    /// </summary>
    void AdaptForDifficultySetting()
    {
        DifficultySetting playersDifficultySetting = GameplayManager.instance.GetCurrentDifficultySetting();

        switch (playersDifficultySetting)
        {
            // Easy halves each amount with integer division, never below 1, and adds 0.1 s to each
            // interval. Example: 5 becomes 2, and 1 becomes 0 and is then raised to 1.
            case DifficultySetting.Easy:
                for (int i = 0; i < waves.Count; i++)
                {
                    waves[i].timeBetweenSpawns += 0.1f;
                    // The spawn info is read, changed and written back to the wave.
                    SpawnInfo newSpawnInfo = waves[i].spawnInfo;
                    newSpawnInfo.amount /= 2;
                    if (newSpawnInfo.amount <= 0)
                    {
                        newSpawnInfo.amount = 1;
                    }
                    waves[i].spawnInfo = newSpawnInfo;
                }
                break;
            case DifficultySetting.Normal:
                //no changes                
                break;
            // Hard doubles the amounts and cuts 0.3 s from the intervals with a 0.1 s floor.
            // Example: 0.35 s becomes 0.05 s, which is raised to 0.1 s.
            case DifficultySetting.Hard:
                for (int i = 0; i < waves.Count; i++)
                {
                    waves[i].timeBetweenSpawns -= 0.3f;
                    if (waves[i].timeBetweenSpawns < 0.1f)
                    {
                        waves[i].timeBetweenSpawns = 0.1f;
                    }
                    SpawnInfo newSpawnInfo = waves[i].spawnInfo;
                    newSpawnInfo.amount *= 2;
                    waves[i].spawnInfo = newSpawnInfo;
                }
                break;
            case DifficultySetting.Malignous:
                for (int i = 0; i < waves.Count; i++)
                {
                    waves[i].timeBetweenSpawns -= 0.3f;
                    if (waves[i].timeBetweenSpawns < 0.1f)
                    {
                        waves[i].timeBetweenSpawns = 0.1f;
                    }
                    SpawnInfo newSpawnInfo = waves[i].spawnInfo;
                    // Malignous multiplies amounts by 2.5, rounded up, so 5 becomes 13 and 3
                    // becomes 8.
                    newSpawnInfo.amount = Mathf.CeilToInt((float)newSpawnInfo.amount * 2.5f);
                    waves[i].spawnInfo = newSpawnInfo;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Affects regular waves only; Update reads the new interval on its next check.
    /// </summary>
    public void IncreaseTimeBetweenSpawns(float amount)
    {
        for (int i = 0; i < waves.Count; i++)
        {
            waves[i].timeBetweenSpawns += amount;
        }
    }

    /// <summary>
    /// Floors each interval at 0. At 0, the strict check in Update spawns once per frame.
    /// </summary>
    public void DecreaseTimeBetweenSpawns(float amount)
    {
        for (int i = 0; i < waves.Count; i++)
        {
            waves[i].timeBetweenSpawns -= amount;
            if (waves[i].timeBetweenSpawns < 0f)
            {
                waves[i].timeBetweenSpawns = 0f;
            }
        }
    }
}
