/*
 * Runs a sequence of small explosions over a set of child spawn points, then one finishing
 * explosion with a camera shake. Start gathers the points once. Callers can loop explosions with a
 * coroutine, started and stopped through the isExploding flag. They can instead step through the
 * points one call at a time with SpawnSmallDeathExplosions. Either way,
 * SpawnFinishingDeathExplosion ends the sequence. The loop and the stepping method use separate
 * positions in the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiExplosionDeathHelper : MonoBehaviour
{
    public float delayBetweenExplosions = 0.25f;

    public GameObject explosionPrefab;
    public GameObject finishExplosionPrefab;
    public GameObject deathExplosionSpawningPointsHolder;
    public Transform finalExplosionSpawnPoint;

    public bool isLastExplosionBig;

    private List<Transform> deathExplosionSpawningPoints = new List<Transform>();
    private int currentDeathExplosionPointIndex;

    private bool isExploding;
    // Start is called before the first frame update
    void Start()
    {
        InitializeDeathExplosionPoints();
    }

    protected void InitializeDeathExplosionPoints()
    {
        if (deathExplosionSpawningPointsHolder != null)
        {
            Transform[] deathExplPoints = deathExplosionSpawningPointsHolder.GetComponentsInChildren<Transform>();
            foreach (Transform point in deathExplPoints)
            {
                deathExplosionSpawningPoints.Add(point);
            }
            // GetComponentsInChildren also returns the holder's own Transform first, so index 0 is
            // removed to keep only the child points.
            deathExplosionSpawningPoints.RemoveAt(0);
        }
    }

    /// <summary>
    /// The weak shake keeps running until StopSpawningExplosions ends both the loop and the shake.
    /// Calling this twice starts a second coroutine.
    /// </summary>
    protected void StartSpawningSmallExplosions()
    {
        isExploding = true;
        CameraShake.instance.StartShakingCamera(CameraShakeType.Weak);
        StartCoroutine(SpawnSmallDeathExplosion());
    }

    protected void StopSpawningExplosions()
    {
        isExploding = false;
        CameraShake.instance.StopShakingCamera();
    }

    /// <summary>
    /// Cycles through the points without end: after the last one, i is set to -1 so the loop step
    /// brings it back to 0. isExploding is checked before each spawn, so a stop takes effect within
    /// one delay. With no points it just clears the flag.
    /// </summary>
    IEnumerator SpawnSmallDeathExplosion()
    {
        if (isExploding)
        {
            if (deathExplosionSpawningPoints.Count > 0)
            {
                for (int i = 0; i < deathExplosionSpawningPoints.Count; i++)
                {
                    if (!isExploding)
                    {
                        break;
                    }
                    Instantiate(explosionPrefab, deathExplosionSpawningPoints[i].position, Quaternion.identity);
                    if(i >= deathExplosionSpawningPoints.Count - 1)
                    {
                        i = -1;
                    }
                    yield return new WaitForSeconds(delayBetweenExplosions);
                }
            }
            else
            {
                isExploding = false;
            }
        }
    }

    /// <summary>
    /// Spawns one explosion per call and wraps the shared index; e.g. with 3 points the calls go 0,
    /// 1, 2, 0.
    /// </summary>
    protected void SpawnSmallDeathExplosions()
    {
        if (deathExplosionSpawningPoints.Count > 0)
        {
            Instantiate(explosionPrefab, deathExplosionSpawningPoints[currentDeathExplosionPointIndex].position, Quaternion.identity);

            currentDeathExplosionPointIndex++;
            if (currentDeathExplosionPointIndex >= deathExplosionSpawningPoints.Count)
            {
                currentDeathExplosionPointIndex = 0;
            }
        }
    }

    /// <summary>
    /// The strong shake is used only when the last explosion is marked big.
    /// </summary>
    protected void SpawnFinishingDeathExplosion()
    {
        if (isLastExplosionBig)
        {
            CameraShake.instance.ShakeCamera(CameraShakeType.Strong);
        }
        else
        {
            CameraShake.instance.ShakeCamera(CameraShakeType.Weak);
        }
        Instantiate(finishExplosionPrefab, finalExplosionSpawnPoint.position, Quaternion.identity);
    }
}
