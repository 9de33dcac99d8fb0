/*
 * Scatters three to five gold pickups from its position under the collectibles holder. Each is
 * worth 3% of the stage's winning gold, rounded up, and glides to a random nearby point.
 */
using UnityEngine;

public class GiantGoldDrop : MonoBehaviour
{
    public GameObject goldCollectable;

    void DropCoins()
    {
        // Integer Random.Range excludes the upper bound, so this yields 3, 4 or 5.
        int coinsToDrop = Random.Range(3, 6);

        for(int i = 0; i < coinsToDrop; i++)
        {
            GameObject go = Instantiate(goldCollectable, transform.position, Quaternion.identity);
            go.transform.parent = StageManager.instance.collectiblesHolder.transform;

            // Each destination lies in a 2 by 2 square centred on this object.
            float randomY = Random.Range(-1f, 1f);
            float randomX = Random.Range(-1f, 1f);

            Vector3 randomDestination = new Vector3(randomX, randomY, 0);
            Vector2 newPosition = transform.position + randomDestination;

            GoldCollectable newCollectable = go.GetComponent<GoldCollectable>();
            // For example, 250 winning gold gives ceil(7.5) = 8 per coin.
            newCollectable.goldAmount = Mathf.CeilToInt(StageManager.instance.amountOfGoldForWinning * 0.03f);
            newCollectable.LaunchProjectile(newPosition);
        }
    }
}
