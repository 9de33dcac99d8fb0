/*
 * Places trees at random points inside the stage limits, keeps a live count and turns each felled
 * tree into lumber for the Lumberjack. Initialize picks the tree prefab by stage, mode or area,
 * spawns the first batch and sets the respawn delay. Update then adds one tree each time the timer
 * passes currentSpawnTime. NotifyCutTree lowers the count, shortens the delay as trees thin out
 * and pays lumber, stats and, at Bountiful Trees level 3 or above, a chance of a heart.
 */
using UnityEngine;

public class LumberjackTreeSpawner : MonoBehaviour
{
    public int initialAmountOfTrees;
    public int maxAmountOfTrees;
    public float spawnDelay;

    public GameObject heartCollectablePrefab;

    public int lumberPerTree = 1;

    public float chanceOfDroppingHealth = 0.05f;

    private int currentAmountOfTrees;

    [SerializeField] private GameObject lumberjackTreePrefab;

    private float elapsedTime = 0f;

    private Lumberjack lumberjack;

    private GameObject treeHolder;

    private float currentSpawnTime;

    public void Initialize(Lumberjack _lumberjack)
    {
        treeHolder = new GameObject("LumberjackTreeHolder");

        lumberjack = _lumberjack;

        // The stage check comes first, then localization mode. Otherwise the prefab name is built
        // from the chosen area.
        if (GameplayManager.instance.GetChosenStage() == "BearCaveChallenge")
        {
            lumberjackTreePrefab = Resources.Load<GameObject>("CharacterObjects/LumberjackTree/LumberjackTree_Cavern");
        }
        else if (GameplayManager.instance.IsLocalizationModeActive())
        {
            lumberjackTreePrefab = Resources.Load<GameObject>("CharacterObjects/LumberjackTree/LumberjackTree_Grasslands");
        }
        else
        {
            lumberjackTreePrefab = Resources.Load<GameObject>("CharacterObjects/LumberjackTree/LumberjackTree_" + GameplayManager.instance.GetChosenArea());
        }

        for (int i = 0; i < initialAmountOfTrees; i++)
        {
            SpawnTree();
        }

        // Respawning starts at the full delay; NotifyCutTree shortens it later.
        currentSpawnTime = spawnDelay;
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        // The timer only runs while the count is at or below maxAmountOfTrees, and it restarts
        // from zero after each spawn.
        if (currentAmountOfTrees <= maxAmountOfTrees)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > currentSpawnTime)
            {
                elapsedTime = 0f;
                SpawnTree();
            }
        }
    }

    private void SpawnTree()
    {
        // Keeps each tree 0.05 units inside the stage limits on both axes.
        float randomX = Random.Range(-StageManager.instance.waveManager.stageLimits.x + 0.05f, StageManager.instance.waveManager.stageLimits.x - 0.05f);
        float randomY = Random.Range(-StageManager.instance.waveManager.stageLimits.y + 0.05f, StageManager.instance.waveManager.stageLimits.y - 0.05f);

        LumberjackTree tree = Instantiate(lumberjackTreePrefab, new Vector3(randomX, randomY, 0f), Quaternion.identity).GetComponent<LumberjackTree>();

        tree.transform.parent = treeHolder.transform;
        tree.DefineManager(this);
        currentAmountOfTrees++;
    }

    public void NotifyCutTree(Transform treeTransform, int bonusLumber, bool cutByHatchet)
    {
        // Fewer standing trees means faster respawns. With spawnDelay 12: under 10 trees gives 2
        // s, under 20 gives 4 s, under 30 gives 6 s, and 30 or more gives 12 s.
        currentAmountOfTrees--;

        if (currentAmountOfTrees < 10)
        {
            currentSpawnTime = spawnDelay / 6;
        }
        else if (currentAmountOfTrees < 20)
        {
            currentSpawnTime = spawnDelay / 3;
        }
        else if (currentAmountOfTrees < 30)
        {
            currentSpawnTime = spawnDelay / 2;
        }
        else
        {
            currentSpawnTime = spawnDelay;
        }

        var tempStatsManager = StageStatsManager.instance as LumberjackStageStatsManager;

        if (lumberjack.IsBountifulTreesLearned())
        {
            int bountifulLevel = lumberjack.GetBountifulTreesLevel();

            // Bountiful Trees adds 1 lumber per tree at level 1 and 2 at level 2 or above. With
            // lumberPerTree 1 and no bonus, level 2 pays 3. The same amount goes to the hatchet or
            // regular stat counter.
            if (bountifulLevel == 1)
            {
                lumberjack.IncreaseLumber(lumberPerTree + bonusLumber + 1);

                if (cutByHatchet)
                {
                    tempStatsManager.IncreaseAmountOfLumberCollectedByHatchet(lumberPerTree + bonusLumber + 1);

                }
                else
                {
                    tempStatsManager.IncreaseAmountOfLumberCollected(lumberPerTree + bonusLumber + 1);
                }
            }
            else if (bountifulLevel >= 2)
            {
                lumberjack.IncreaseLumber(lumberPerTree + bonusLumber + 2);

                if (cutByHatchet)
                {
                    tempStatsManager.IncreaseAmountOfLumberCollectedByHatchet(lumberPerTree + bonusLumber + 2);

                }
                else
                {
                    tempStatsManager.IncreaseAmountOfLumberCollected(lumberPerTree + bonusLumber + 2);
                }
            }

            // From level 3, each felled tree has chanceOfDroppingHealth odds (0.05 by default) of
            // dropping a heart. A pooled heart is reused if available; otherwise a new one is made
            // and added to the pool.
            if (bountifulLevel >= 3)
            {
                var randomNumber = Random.Range(0f, 1f);

                if (randomNumber <= chanceOfDroppingHealth)
                {
                    GameObject collectable = CollectablesManager.instance.GetCollectableFromPool(heartCollectablePrefab.name);

                    if (collectable == null)
                    {
                        collectable = Instantiate(heartCollectablePrefab, transform.position, Quaternion.identity);
                        CollectablesManager.instance.AddCollectableToPool(collectable);
                    }
                    else
                    {
                        collectable.transform.position = transform.position;
                        collectable.SetActive(true);
                    }

                    // The heart is launched to a point up to 0.4 units from the felled tree on
                    // each axis.
                    var randomOffsetY = Random.Range(-0.4f, 0.4f);
                    var randomOffsetX = Random.Range(-0.4f, 0.4f);
                    var spawnPointOffset = new Vector3(randomOffsetX, randomOffsetY);
                    var spawnPoint = treeTransform.transform.position + spawnPointOffset;

                    collectable.GetComponent<Collectable>().LaunchProjectile(spawnPoint);
                }
            }
        }
        else
        {
            lumberjack.IncreaseLumber(lumberPerTree + bonusLumber);

            if (cutByHatchet)
            {
                tempStatsManager.IncreaseAmountOfLumberCollectedByHatchet(lumberPerTree + bonusLumber);

            }
            else
            {
                tempStatsManager.IncreaseAmountOfLumberCollected(lumberPerTree + bonusLumber);
            }
        }
    }
}
