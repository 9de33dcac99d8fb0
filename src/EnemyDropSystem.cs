/*
 * Handles what an enemy leaves behind when it dies. DropItems first records the kill in the stage
 * stats, split by boss, field material or regular enemy. It then rolls this enemy's own drop list,
 * spawns the stage's extra materials, and may add a healing pickup. Each spawned object is taken
 * from the collectables pool, or created and registered there when the pool has none, then
 * launched toward a small random offset. Flags set by the wave logic decide whether drops happen
 * at all, so they must be set before DropItems runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDropSystem : MonoBehaviour
{
    public List<DropInfo> dropList;

    public bool isBoss;
    public bool isFieldMaterial;

    /// <summary>
    /// Only filled for bosses, by GetChestIndex. It must be called before DropItems, or SpawnChest
    /// gets the default 0.
    /// </summary>
    int chestIndex;

    private bool isStageLastBoss = false;
    private bool isLastWaveEnemy = false;

    private bool isDuplicatedBoss = false;

    void Start()
    {   
    }

    public void GetChestIndex()
    {
        if (isBoss)
        {
            chestIndex = StageManager.instance.GetChestIndex();
        }
    }

    /// <summary>
    /// A stage's last boss and a duplicated boss only count as an elite defeat and spawn nothing. A
    /// last-wave enemy is counted but drops nothing unless the wave is an adventurer boss wave.
    /// </summary>
    public void DropItems(bool ignoreStageMaterials = false)
    {
        if(isStageLastBoss)
        {
            StageManager.instance.stageStatsManager.IncreaseElitesDefeated();
            return;
        }

        if (isDuplicatedBoss)
        {
            StageManager.instance.stageStatsManager.IncreaseElitesDefeated();
            return;
        }

        if (isBoss)
        {
            StageManager.instance.SpawnChest(chestIndex, transform);
            StageManager.instance.stageStatsManager.IncreaseElitesDefeated();
        }
        else if(isFieldMaterial)
        {
            StageManager.instance.stageStatsManager.IncreaseFieldMaterialsDefeated();
        }
        else
        {
            StageManager.instance.stageStatsManager.IncreaseEnemiesDefeated();
        }

        if(!StageManager.instance.waveManager.isAdventurerBoss && isLastWaveEnemy)
        {
            return;
        }

        // Each entry is rolled amount times on its own. For example, amount 3 with dropChance 0.5
        // can yield anywhere from 0 to 3 copies. A dropChance of 1 always drops, and 0 drops only
        // when Random.Range returns exactly 0.
        foreach (DropInfo drop in dropList)
        {
            for (int i = 0; i < drop.amount; i++)
            {
                if (Random.Range(0.0f, 1.0f) <= drop.dropChance)
                {
                    // Pool lookup is by prefab name, so prefabs that share a name share pooled
                    // instances.
                    GameObject instanceObject = CollectablesManager.instance.GetCollectableFromPool(drop.dropPrefab.name);

                    if (instanceObject == null)
                    {
                        instanceObject = Instantiate(drop.dropPrefab, transform.position, Quaternion.identity);        
                        CollectablesManager.instance.AddCollectableToPool(instanceObject);
                    }
                    else
                    {
                        instanceObject.transform.position = transform.position;
                        instanceObject.SetActive(true);
                    }

                    float randomAngle = Random.Range(-0.4f, 0.4f);
                    float randomStrength = Random.Range(-0.4f, 0.4f);
                    // The landing point is offset by up to 0.4 units on each of x and y from the
                    // enemy's position.
                    Vector3 randomAngleVector = new Vector3(randomStrength, randomAngle, 0.0f);

                    Vector3 finalPosition = transform.position + randomAngleVector;

                    Collectable collectable = instanceObject.GetComponent<Collectable>();
                    collectable.LaunchProjectile(finalPosition);

                    // Gold and field-material heals are handed to the food and blessing systems
                    // after launch, so they can change the dropped pickup.
                    if (collectable.collectableType == CollectableType.Gold)
                    {
                        FoodSystemManager.instance.ApplyFoodEffectToDroppedGold(instanceObject.GetComponent<GoldCollectable>());
                    }

                    if (isFieldMaterial && collectable.collectableType == CollectableType.Healing)
                    {
                        BlessingSystemManager.instance.ApplyBlessingToFieldMaterialHeal(collectable as MaterialCollectable);
                    }
                }
            }
        }

        // Stage materials are not rolled. Every object GetMaterialToDrop returns is spawned once.
        if (!ignoreStageMaterials)
        {
            foreach (GameObject material in StageManager.instance.GetMaterialToDrop())
            {
                GameObject instanceObject = CollectablesManager.instance.GetCollectableFromPool(material.name);

                if (instanceObject == null)
                {
                    instanceObject = Instantiate(material, transform.position, Quaternion.identity);

                    CollectablesManager.instance.AddCollectableToPool(instanceObject);
                }
                else
                {
                    instanceObject.transform.position = transform.position;
                    instanceObject.SetActive(true);
                }

                float randomAngle = Random.Range(-0.4f, 0.4f);
                float randomStrength = Random.Range(-0.4f, 0.4f);
                Vector3 randomAngleVector = new Vector3(randomStrength, randomAngle, 0.0f);

                Vector3 finalPosition = transform.position + randomAngleVector;

                instanceObject.GetComponent<Collectable>().LaunchProjectile(finalPosition);
            }
        }

        if(StageManager.instance.ShouldDropHealing())
        {
            GameObject instanceObject = CollectablesManager.instance.GetCollectableFromPool(StageManager.instance.healingCollectable.name);

            if (instanceObject == null)
            {
                instanceObject = Instantiate(StageManager.instance.healingCollectable, transform.position, Quaternion.identity);
                CollectablesManager.instance.AddCollectableToPool(instanceObject);
            }
            else
            {
                instanceObject.transform.position = transform.position;
                instanceObject.SetActive(true);
            }

            // Unlike the other drops, the healing pickup is moved under the stage's collectibles
            // holder.
            instanceObject.transform.parent = StageManager.instance.collectiblesHolder.transform;

            float randomAngle = Random.Range(-0.4f, 0.4f);
            float randomStrength = Random.Range(-0.4f, 0.4f);
            Vector3 randomAngleVector = new Vector3(randomStrength, randomAngle, 0.0f);

            Vector3 finalPosition = transform.position + randomAngleVector;

            instanceObject.GetComponent<Collectable>().LaunchProjectile(finalPosition);
        }
    }

    public void SetAsLastStageBoss()
    {
        isStageLastBoss = true;
    }

    public void SetAsLastWaveEnemy(bool _isLastWaveEnemy)
    {
        isLastWaveEnemy = _isLastWaveEnemy;
    }

    public void SetAsDuplicatedBossEnemy(bool _isDuplicatedBoss)
    {
        isDuplicatedBoss = _isDuplicatedBoss;
    }
}
