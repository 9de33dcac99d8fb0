/*
 * Fires pooled projectiles for an enemy from firing points gathered under firePointHolder. Each
 * fire method asks EnemyProjectilePooler for an object by prefab name. If none comes back, it
 * makes one and adds it to the pool. The object is moved to a firing point and switched off. It is
 * then given a direction or destination and switched on again. The variants fire forward by
 * facing, at the target with random spread, from every point, as a radial scatter, or with a
 * weighted random prefab. Initialize must run before any firing, since it fills the firing point
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RangedAttackManager : EnemyAttackManager
{
    public List<ProjectileSpawnChance> projectileSpawnChances = new List<ProjectileSpawnChance>();

    public GameObject projectilePrefab;

    public bool ignoreFirstFiringPointOnScatter;
    public bool keepTargetForever;
    public bool scatterFollowsFiringPointRotation;

    protected List<Transform> firingPoints = new List<Transform>();
    public Transform firePointHolder;

    public float imprecision;

    protected Coroutine scatterShootingRoutine;

    /// <summary>
    /// Rebuilds firingPoints from the holder's direct children in hierarchy order; index 0 is the
    /// point used by single shots. Clearing first stops a second Initialize from adding the points
    /// twice.
    /// </summary>
    public override void Initialize(EnemyStatus status, Animator _animator, Rigidbody2D _rigidBody)
    {
        base.Initialize(status, _animator, _rigidBody);

        elapsedTime = 0;

        firingPoints.Clear();
        foreach (Transform point in firePointHolder)
        {
            firingPoints.Add(point);
        }
    }

    /// <summary>
    /// With keepTargetForever set, the base reset is skipped and the enemy keeps its current
    /// target.
    /// </summary>
    public override void ResetTarget()
    {
        if (!keepTargetForever)
        {
            base.ResetTarget();
        }
    }

    /// <summary>
    /// Fires one projectile from the first firing point in the enemy's facing direction; at least
    /// one firing point is needed.
    /// </summary>
    public virtual void FireProjectile()
    {
        GameObject projectileObj = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);
        if (projectileObj == null)
        {
            projectileObj = Instantiate(projectilePrefab, firingPoints[0].position, Quaternion.identity);
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, projectileObj);
        }
        else
        {
            projectileObj.transform.position = firingPoints[0].position;
        }

        // The object is switched off while it is set up and on again after, so it never shows
        // active with the previous shot's settings.
        projectileObj.SetActive(false);

        EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();

        projectile.DefineProjectileDirection(enemyStatus.isLookingRight);

        projectileObj.SetActive(true);
    }

    public virtual void FireProjectileAtPlayersPosition()
    {
        GameObject projectileObj = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);
        if (projectileObj == null)
        {
            projectileObj = Instantiate(projectilePrefab, firingPoints[0].position, Quaternion.identity);
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, projectileObj);
        }
        else
        {
            projectileObj.transform.position = firingPoints[0].position;
        }

        projectileObj.SetActive(false);

        EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();

        // Aims at a random point within imprecision units of the target; e.g. 0 gives the exact
        // position, 1.5 gives anywhere in a disc of radius 1.5. currentTarget must already be set.
        Vector2 destination = new Vector2(currentTarget.position.x, currentTarget.position.y) + Random.insideUnitCircle * imprecision;

        projectile.DefineProjectileDestination(destination);

        projectileObj.SetActive(true);
    }

    /// <summary>
    /// One projectile per firing point, all facing the look direction rather than each point's own
    /// rotation.
    /// </summary>
    public virtual void FireProjectileFromAllPoints()
    {
        foreach (Transform firingPoint in firingPoints)
        {
            GameObject projectileObj = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);
            if (projectileObj == null)
            {
                projectileObj = Instantiate(projectilePrefab, firingPoint.position, Quaternion.identity);
                EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, projectileObj);
            }
            else
            {
                projectileObj.transform.position = firingPoint.position;
            }

            projectileObj.SetActive(false);

            EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();

            projectile.DefineProjectileDirection(enemyStatus.isLookingRight);

            projectileObj.SetActive(true);
        }
    }

    /// <summary>
    /// Draws a prefab by weight, then fires it like FireProjectile. When no target is needed,
    /// currentTarget is set to the player, though only the facing decides the direction here.
    /// </summary>
    public void FireRandomProjectileWithDirection()
    {
        GameObject projectilePrefabToFire = GetRandomProjectileFromList();

        GameObject projectileObj = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefabToFire.name);
        if (projectileObj == null)
        {
            projectileObj = Instantiate(projectilePrefabToFire, firingPoints[0].position, Quaternion.identity);
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefabToFire.name, projectileObj);
        }
        else
        {
            projectileObj.transform.position = firingPoints[0].position;
        }

        projectileObj.SetActive(false);

        EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();

        if (!isTargetNeeded)
        {
            currentTarget = StageManager.instance.player.transform;
        }

        projectile.DefineProjectileDirection(enemyStatus.isLookingRight);

        projectileObj.SetActive(true);
    }

    /// <summary>
    /// The same weighted draw, aimed at the target with random spread; when no target is needed, it
    /// aims at the player.
    /// </summary>
    public void FireRandomProjectileWithSetDestination()
    {
        GameObject projectilePrefabToFire = GetRandomProjectileFromList();

        GameObject projectileObj = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefabToFire.name);
        if (projectileObj == null)
        {
            projectileObj = Instantiate(projectilePrefabToFire, firingPoints[0].position, Quaternion.identity);
            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefabToFire.name, projectileObj);
        }
        else
        {
            projectileObj.transform.position = firingPoints[0].position;
        }

        projectileObj.SetActive(false);

        EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();

        if (!isTargetNeeded)
        {
            currentTarget = StageManager.instance.player.transform;
        }

        Vector2 destination = new Vector2(currentTarget.position.x, currentTarget.position.y) + Random.insideUnitCircle * imprecision;

        projectile.DefineProjectileDestination(destination);

        projectileObj.SetActive(true);
    }

    /// <summary>
    /// A positive timeBetween hands off to a staggered coroutine and stops any earlier one, so two
    /// scatters never run at once. Zero or less fires from every point in the same frame.
    /// </summary>
    public virtual void PerformScatterShooting(float timeBetween)
    {
        // A local copy, so the skip covers only the first point of this call and the field stays
        // unchanged.
        bool ignoreFirstFiringPoint = ignoreFirstFiringPointOnScatter;

        if (timeBetween > 0)
        {
            if (scatterShootingRoutine != null)
            {
                StopCoroutine(scatterShootingRoutine);
            }
            scatterShootingRoutine = StartCoroutine(DelayedScatterShooting(timeBetween));
        }
        else
        {
            foreach (Transform firingPoint in firingPoints)
            {
                if (ignoreFirstFiringPoint)
                {
                    ignoreFirstFiringPoint = false;
                    continue;
                }

                GameObject projectileObj = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);
                if (projectileObj == null)
                {
                    projectileObj = Instantiate(projectilePrefab, firingPoint.position, Quaternion.identity);
                    EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, projectileObj);
                }
                else
                {
                    projectileObj.transform.position = firingPoint.position;
                }

                projectileObj.SetActive(false);

                EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();

                // The direction runs from the enemy's center out to the firing point; e.g. a point
                // one unit straight above fires at 90 degrees.
                Vector3 firingDirection = (firingPoint.position - transform.position).normalized;

                if (!scatterFollowsFiringPointRotation)
                {
                    projectile.DefineProjectileDirection(firingDirection);
                }
                else
                {
                    // Uses the firing point's world z rotation instead, for points turned apart
                    // from where they sit.
                    projectile.DefineProjectileDirection(firingPoint.eulerAngles.z);
                }

                projectileObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fires from one point per interval and waits after each, the last one too. Every point fires
    /// here, including the first, whatever ignoreFirstFiringPointOnScatter is set to.
    /// </summary>
    IEnumerator DelayedScatterShooting(float timeBetween)
    {
        foreach (Transform firingPoint in firingPoints)
        {
            GameObject projectileObj = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);
            if (projectileObj == null)
            {
                projectileObj = Instantiate(projectilePrefab, firingPoint.position, Quaternion.identity);
                EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, projectileObj);
            }
            else
            {
                projectileObj.transform.position = firingPoint.position;
            }

            projectileObj.SetActive(false);

            EnemyProjectile projectile = projectileObj.GetComponent<EnemyProjectile>();

            Vector3 firingDirection = (firingPoint.position - transform.position).normalized;

            if (!scatterFollowsFiringPointRotation)
            {
                projectile.DefineProjectileDirection(firingDirection);
            }
            else
            {
                projectile.DefineProjectileDirection(firingPoint.eulerAngles.z);
            }

            projectileObj.SetActive(true);

            yield return new WaitForSeconds(timeBetween);
        }
    }

    /// <summary>
    /// Weighted pick; e.g. weights 1 and 3 total 4, so a roll of 0.5 picks index 0 and a roll of
    /// 2.5 picks index 1. If no entry matches, such as a roll equal to the total or all weights
    /// zero, index 0 is returned. An empty list throws.
    /// </summary>
    private GameObject GetRandomProjectileFromList()
    {
        //Calculate the sum of all the frequencies
        float totalSum = 0f;
        int resultIndex = 0;

        for (int i = 0; i < projectileSpawnChances.Count; i++)
        {
            totalSum += projectileSpawnChances[i].spawnChance;
        }

        float randomNumber = Random.Range(0f, totalSum);

        float sumOfPercentages = 0f;

        for (int i = 0; i < projectileSpawnChances.Count; i++)
        {
            sumOfPercentages += projectileSpawnChances[i].spawnChance;
            if (randomNumber < sumOfPercentages)
            {
                resultIndex = i;
                break;
            }
        }

        return projectileSpawnChances[resultIndex].projectilePrefab;
    }
}

/// <summary>
/// An inspector entry pairing a prefab with its relative weight; the weights need not add up to any
/// set total.
/// </summary>
[System.Serializable]
public class ProjectileSpawnChance
{
    public GameObject projectilePrefab;
    public float spawnChance;
}
