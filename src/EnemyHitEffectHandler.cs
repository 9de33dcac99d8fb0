/*
 * Spawns visual hit effects at the enemy, reusing objects from HitEffectPooler when one is
 * available and registering new ones with it otherwise. Both methods can give the effect a random
 * z rotation. They differ only in how a newly created effect is placed: one is parented to the
 * enemy, the other is left free in the world at the enemy's position.
 */
using UnityEngine;

public class EnemyHitEffectHandler : MonoBehaviour
{
    public void SpawnHitEffect(GameObject hitEffect, bool shouldEffectRotate)
    {
        // When the loaded setting returns true, no effect is spawned at all.
        if(SettingsManager.instance.LoadHitEffectSetting())
        {
            return;
        }

        if(hitEffect == null)
        {
            return;
        }

        GameObject instanceObject = HitEffectPooler.instance.GetHitEffectFromPool();

        if (instanceObject == null)
        {
            // Created as a child of the enemy, so it follows the enemy while it plays.
            instanceObject = Instantiate(hitEffect, transform);
            HitEffectPooler.instance.AddHitEffectToPool(instanceObject);
        }
        else
        {
            instanceObject.transform.position = transform.position;
        }

        if (shouldEffectRotate)
        {
            float randomAngle = Random.Range(-1f, 1f);
            float randomY = Random.Range(-1f, 1f);

            // Atan2 of two independent values in [-1, 1] yields an angle anywhere from -180 to 180
            // degrees.
            instanceObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(randomAngle, randomY) * 180 / Mathf.PI);
        }

        // Activated last, so the position and rotation are already set when it appears.
        instanceObject.SetActive(true);
    }

    public void SpawnHitEffectAtDeath(GameObject hitEffect, bool shouldEffectRotate)
    {
        if (SettingsManager.instance.LoadHitEffectSetting())
        {
            return;
        }

        if (hitEffect == null)
        {
            return;
        }

        GameObject instanceObject = HitEffectPooler.instance.GetHitEffectFromPool();

        if (instanceObject == null)
        {
            // Spawned without a parent, so the effect stays in place after the enemy is disabled
            // or reused.
            instanceObject = Instantiate(hitEffect, transform.position, Quaternion.identity);
            HitEffectPooler.instance.AddHitEffectToPool(instanceObject);
        }
        else
        {
            instanceObject.transform.position = transform.position;
        }

        if (shouldEffectRotate)
        {
            float randomAngle = Random.Range(-1f, 1f);
            float randomY = Random.Range(-1f, 1f);

            instanceObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(randomAngle, randomY) * 180 / Mathf.PI);
        }

        instanceObject.SetActive(true);
    }
}
