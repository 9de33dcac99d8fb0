/*
 * Keeps itself on the character and periodically releases waves of JumpingDolphin objects around
 * it. Every timeBetweenDolphinSpawns seconds a wave starts, and during a wave one dolphin appears
 * every timeBetweenEachDolphin seconds until dolphinAmount have spawned. The counter then resets
 * for the next wave. DefineParameters must supply the character transform before the first Update.
 */
using UnityEngine;

public class DolphinSpawner : MonoBehaviour
{
    public GameObject dolphinPrefab;
    public int dolphinAmount;

    public float timeBetweenDolphinSpawns = 5f;
    public float timeBetweenEachDolphin = 0.25f;

    // SPAWN RANGE
    public float minDolphinSpawnRange = 0.3f;
    public float maxDolphinSpawnRange = 1.5f;

    // TIMERS
    private float elapsedTime;
    private float elapsedTimeBetweenDolphins;

    // CHARACTER REF
    private Transform characterTransform;

    // SPAWNING VALUES
    private bool isSpawningDolphins;
    private int dolphinDamage;
    private float critChance;

    private int dolphinSpawnedAmount;

    public void DefineParameters(int _dolphinAmount, int _dolphinDamage, float _critChance, Transform _characterTransform)
    {
        this.dolphinAmount = _dolphinAmount;
        this.dolphinDamage = _dolphinDamage;
        this.critChance = _critChance;
        this.characterTransform = _characterTransform;
    }

    private void Update()
    {
        this.transform.position = characterTransform.transform.position;

        // This timer keeps running during a wave, so waves start on a fixed period rather than
        // after the previous wave ends.
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenDolphinSpawns)
        {
            elapsedTime = 0f;
            isSpawningDolphins = true;
        }

        if (isSpawningDolphins)
        {
            if (dolphinSpawnedAmount <dolphinAmount)
            {
                elapsedTimeBetweenDolphins += Time.deltaTime;
                // With 4 dolphins and a 0.25 s gap, a wave spans about one second; the gap timer
                // is not cleared between waves.
                if (elapsedTimeBetweenDolphins > timeBetweenEachDolphin)
                {
                    elapsedTimeBetweenDolphins = 0f;
                    SpawnDolphin();
                    dolphinSpawnedAmount += 1;
                }
            } else
            {
                isSpawningDolphins = false;
                dolphinSpawnedAmount = 0;
            }
        }
    }

    void SpawnDolphin()
    {
        float randomSpawnRange = Random.Range(minDolphinSpawnRange, maxDolphinSpawnRange);
        // Each axis takes a separate insideUnitCircle sample scaled by a distance between the min
        // and max range, so the offset on each axis stays within that distance.
        Vector2 spawnPosition = new Vector2(this.transform.position.x + Random.insideUnitCircle.x * randomSpawnRange, this.transform.position.y + Random.insideUnitCircle.y * randomSpawnRange);
        JumpingDolphin dolphin = Instantiate(dolphinPrefab, spawnPosition, Quaternion.identity).GetComponent<JumpingDolphin>();
        dolphin.DefineParameters(dolphinDamage, critChance);
    }

    
}
