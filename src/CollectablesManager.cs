/*
 * Pools collectable objects under this manager's transform, reuses inactive ones by prefab name,
 * and pulls every active collectable toward the player when a stage ends. Pooled objects are
 * reparented here, so the end-of-stage pass can find them among this object's children.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectablesManager : MonoBehaviour
{
    public static CollectablesManager instance;
    private List<GameObject> collectablePool = new List<GameObject>();

    private Transform myTransform;

    public void Awake()
    {
        if(instance == null)
        {
            instance = this;
            myTransform = transform;
        }
    }

    public void ProcessEndOfStage()
    {
        // Only collectables parented under this object are found.
        Collectable[] collectables = GetComponentsInChildren<Collectable>();
        foreach (var collectable in collectables)
        {
            if (collectable.gameObject.activeInHierarchy)
            {
                collectable.MagnetizeCollectible(StageManager.instance.player.transform);
            }
        }
    }

    public void AddCollectableToPool(GameObject collectable)
    {
        collectablePool.Add(collectable);
        // Reparenting here is what lets ProcessEndOfStage reach this collectable later.
        collectable.transform.parent = myTransform;
    }

    /// <summary>
    /// Matches on the prefab name plus the "(Clone)" suffix that Unity gives instantiated copies
    /// and returns the first inactive match. Null entries are skipped. A null result means the
    /// caller has to make a new object.
    /// </summary>
    public GameObject GetCollectableFromPool(string collectableName)
    {
        if(collectablePool.Count > 0)
        {
            for (int i = 0; i < collectablePool.Count; i++)
            {
                if(collectablePool[i] != null && collectableName + "(Clone)" == collectablePool[i].name)
                {
                    if (!collectablePool[i].activeInHierarchy)
                    {
                        return collectablePool[i];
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
}
