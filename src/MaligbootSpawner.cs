/*
 * A decoy fish that, in SpawnMaligboot, places a maligboot enemy at its own position through
 * StageManager and destroys itself. It can also spawn a water burst there, scaled by the inherited
 * size multiplier.
 */
using UnityEngine;

public class MaligbootSpawner : DecoyFishingFish
{
    public GameObject maligbootPrefab;

    private void SpawnMaligboot()
    {
        StageManager.instance.SpawnSpecificEnemyAtLocation(maligbootPrefab, transform.position);

        Destroy(gameObject);
    }

    protected void SpawnMaligbootWaterBurst()
    {

        WaterPillar waterBurst = Instantiate(waterBurstPrefab, transform.position, Quaternion.identity).GetComponent<WaterPillar>();

        waterBurst.DefineParameters(1, 0f, 0f);
        waterBurst.transform.localScale *= waterBurstSizeMultiplier;

    }





}
