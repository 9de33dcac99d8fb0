/*
 * Spawns up to three rows of claymore spikes at preset points, with a delay before each row, and
 * then destroys its own object. DefineParameters stores the values and starts the coroutine, so it
 * must be called after the spawn points are assigned. Every spike gets the same damage and crit
 * chance, zero knockback, no augment and a size of 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClaymoreSpikeSpawner : MonoBehaviour
{
    public GameObject spikePrefab;

    public Transform waterPillarSpawnPointsHolder;
    public Transform firstRowWaterPillarSpawnPoint;
    public List<Transform> secondRowWaterPillarSpawnPoints = new List<Transform>();
    public List<Transform> thirdRowWaterPillarSpawnPoints = new List<Transform>();
    
    private int skillDamage;
    private float critChance;
    private int amountOfWaterRows;
    private float delayBetweenRows;

    public void DefineParameters(int _skillDamage, float _critChance, int _amounfOfWaterRows, float _delayBetweenRows)
    {
        skillDamage = _skillDamage;
        critChance = _critChance;
        amountOfWaterRows = _amounfOfWaterRows;
        delayBetweenRows = _delayBetweenRows;
        StartCoroutine(SpawnSpikes());
    }

    private IEnumerator SpawnSpikes()
    {
        // The first row also waits one delay, so nothing appears until delayBetweenRows has passed
        // after DefineParameters.
        yield return new WaitForSeconds(delayBetweenRows);
        SpawnSpike(firstRowWaterPillarSpawnPoint);
        // The first row always spawns. A row count of 2 adds the second list, and 3 or more also
        // adds the third, so values above 3 behave like 3 and values of 1 or less give only the
        // first point.
        if (amountOfWaterRows > 1)
        {
            yield return new WaitForSeconds(delayBetweenRows);
            for (int i = 0; i < secondRowWaterPillarSpawnPoints.Count; i++)
            {
                SpawnSpike(secondRowWaterPillarSpawnPoints[i]);
            }
        }
        if (amountOfWaterRows > 2)
        {
            yield return new WaitForSeconds(delayBetweenRows);
            for (int i = 0; i < thirdRowWaterPillarSpawnPoints.Count; i++)
            {
                SpawnSpike(thirdRowWaterPillarSpawnPoints[i]);
            }
        }
        
        // The spawner removes itself after the last row it spawns. The spikes are separate objects
        // and stay behind.
        Destroy(gameObject);
    }

    private void SpawnSpike (Transform spawnPoint)
    {
        GameObject newSpike = Instantiate(spikePrefab, spawnPoint.position, Quaternion.identity);
        ClaymoreStressTestSpike spikeScript = newSpike.GetComponent<ClaymoreStressTestSpike>();
        // Passing ElementalAugmentType.None means the spike's switch plays no element animation
        // and adds no freeze effect.
        spikeScript.DefineParameters(skillDamage, 0, critChance, ElementalAugmentType.None, 1f);
    }
}
