/*
 * An arcing projectile that hides its landing indicator when disabled and can scatter coins.
 */
using UnityEngine;

public class CoinArchProjectile : EnemyArchProjectile
{
    public GameObject goldCollectable;
    public int goldValue;

    private void OnDisable()
    {
        HideIndicator();
    }

    /// <summary>
    /// Each coin is created at the projectile and grouped under the stage's collectibles holder. It
    /// is given goldValue and launched toward a random point up to 1 unit away on each axis.
    /// </summary>
    void DropCoins(int amount)
    {
        for(int i = 0; i < amount; i++)
        {
            GameObject instance = Instantiate(goldCollectable, transform.position, Quaternion.identity);

            instance.transform.parent = StageManager.instance.collectiblesHolder.transform;

            float randomHorizontalOffset = Random.Range(-1.0f, 1.0f);
            float randomVerticalOffset = Random.Range(-1.0f, 1.0f);

            Vector3 offsetVector = new Vector3(randomVerticalOffset, randomHorizontalOffset, 0);

            Vector3 randomOffset = transform.position + offsetVector;

            GoldCollectable goldCollectableInstance = instance.GetComponent<GoldCollectable>();

            goldCollectableInstance.goldAmount = goldValue;

            goldCollectableInstance.LaunchProjectile(randomOffset);
        }
    }
}
