/*
 * Pools enemy projectiles in one list per projectile name and keeps them under one holder object.
 * A name gets its list the first time it is requested, and that first request returns null. Later
 * requests return the first inactive projectile of that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyProjectilePooler : MonoBehaviour
{
    public static EnemyProjectilePooler instance;

    private Transform projectileHolder;

    private Dictionary<string, List<GameObject>> enemyProjectilePool = new Dictionary<string, List<GameObject>>();

    public void Awake()
    {
        if(instance == null)
        {
            instance = this;
            // The holder is a new root object made once, by the instance that claims the
            // singleton.
            projectileHolder = new GameObject("Projectile Holder").transform;
        }
    }

    /// <summary>
    /// Indexes the dictionary directly, so the name must already have been requested through
    /// GetProjectileFromPool, or this throws KeyNotFoundException.
    /// </summary>
    public void AddProjectileToPool(string projectileName, GameObject projectile)
    {
        enemyProjectilePool[projectileName].Add(projectile);
        projectile.transform.parent = projectileHolder;
    }

    public GameObject GetProjectileFromPool(string projectileName)
    {
        // A first request for a name creates its empty list and returns null, so the caller has to
        // make the projectile itself.
        if (!enemyProjectilePool.ContainsKey(projectileName))
        {
            enemyProjectilePool.Add(projectileName, new List<GameObject>());
            return null;
        }

        // Null means every pooled projectile of this name is active, or none is pooled yet.
        if (enemyProjectilePool[projectileName].Count > 0)
        {
            for (int i = 0; i < enemyProjectilePool[projectileName].Count; i++)
            {
                if (!enemyProjectilePool[projectileName][i].activeInHierarchy)
                {
                    return enemyProjectilePool[projectileName][i];
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }
}
