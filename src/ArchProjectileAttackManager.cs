/*
 * Runs an enemy's ranged attack that lobs arcing projectiles. HandleEnemyAttack checks the status
 * flags, locks a target, starts the attack animation and sets the cooldown; the Fire methods then
 * spawn the projectiles. Each Fire method takes an instance from EnemyProjectilePooler by prefab
 * name, or instantiates and registers a new one. It places the instance at a firing point and
 * passes it a destination while the instance is switched off. A destination is the locked target
 * plus a random imprecision offset, a random point around this enemy between minRange and
 * maxRange, or a point along each firing point's facing direction.
 */
using UnityEngine;
using FMODUnity;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using TMPro;

public class ArchProjectileAttackManager : RangedAttackManager
{
    /// <summary>
    /// Distance limit measured from this enemy's own position, not from the firing point; the
    /// fan-shaped all-points variants use it as a fixed distance.
    /// </summary>
    public float maxRange;
    /// <summary>
    /// Lower bound of the random landing distance; Random.Range(minRange, maxRange) picks a float
    /// between the two.
    /// </summary>
    public float minRange;
    /// <summary>
    /// The order of checks matters. cannotAttack exits before anything else, and a dead character
    /// clears the target. After that, the attack starts only when none of the blocking status flags
    /// or the cooldown is set. Unlike AttackWithFirepointManager, isHurt does not block the attack
    /// here.
    /// </summary>
    public override void HandleEnemyAttack(string attackAnimationName = "Attack")
    {
        if (enemyStatus.cannotAttack)
        {
            return;
        }

        if (StageManager.instance.IsCharacterDead())
        {
            ResetTarget();

            return;
        }

        if (!enemyStatus.isAttacking && !enemyStatus.isWaiting && !isAttackOnCooldown && !enemyStatus.isDead && !enemyStatus.isStunned)
        {
            if (isTargetNeeded)
            {
                // When a target is required but not in range, nothing happens and no cooldown is
                // set, so the next call simply tries again.
                if (isTargetInRange)
                {
                    // The aimed Fire methods read currentTarget, not target, so the position they
                    // aim at is whatever was locked here.
                    currentTarget = target;

                    enemyStatus.isAttacking = true;
                    LookAtTarget();

                    if (aimIndicatorOnPlayer)
                    {
                        AimIndicator();
                    }

                    if (rotateIndicatorToPlayer)
                    {
                        RotateIndicator();
                    }

                    animator.Play(attackAnimationName);

                    // The cooldown is raised as soon as the animation starts, which stops further
                    // calls from restarting the attack mid-swing.
                    isAttackOnCooldown = true;

                    if (removeCrowdCollisionWhenAttacking)
                    {
                        enemy.ToggleCrowdCollision(false);
                    }
                }
            }
            else
            {
                // This branch does not assign currentTarget; FireRandomProjectile sets it to the
                // player transform itself for this case.
                enemyStatus.isAttacking = true;
                LookAtTarget();

                if (aimIndicatorOnPlayer)
                {
                    AimIndicator();
                }

                if (rotateIndicatorToPlayer)
                {
                    RotateIndicator();
                }

                animator.Play(attackAnimationName);

                isAttackOnCooldown = true;

                if (removeCrowdCollisionWhenAttacking)
                {
                    enemy.ToggleCrowdCollision(false);
                }
            }
        }
    }

    public override void FireProjectile()
    {
        // A null result means the pool had nothing available under this prefab name. A new
        // instance is then created at the first firing point and registered with the pool so it
        // can be reused.
        GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);

        if (instance == null)
        {
            instance = Instantiate(projectilePrefab, firingPoints[0].position, Quaternion.identity);

            EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, instance);
        }
        else
        {
            instance.transform.position = firingPoints[0].position;
        }

        // The destination is set while the object is inactive and the object is switched on only
        // afterwards, so it becomes active already holding its new landing point.
        instance.SetActive(false);

        // insideUnitCircle gives a point within radius 1, and scaling by imprecision widens that
        // radius. For example, a target at (4,2) with imprecision 0.5 lands somewhere within 0.5
        // units of (4,2), such as (4.3,1.8).
        Vector2 addedImprecision = new Vector2(currentTarget.position.x, currentTarget.position.y) + (Random.insideUnitCircle * imprecision);

        instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(addedImprecision);

        instance.SetActive(true);
    }

    /// <summary>
    /// Fires one projectile of projectilePrefab from every firing point, each with its own
    /// independent imprecision offset around the same target.
    /// </summary>
    public void FireMultipleProjectiles()
    {
        foreach (Transform firingPoint in firingPoints)
        {
            GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);

            if (instance == null)
            {
                instance = Instantiate(projectilePrefab, firingPoint.position, Quaternion.identity);

                EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, instance);
            }
            else
            {
                instance.transform.position = firingPoint.position;
            }

            instance.SetActive(false);

            Vector2 addedImprecision = new Vector2(currentTarget.position.x, currentTarget.position.y) + (Random.insideUnitCircle * imprecision);

            instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(addedImprecision);

            instance.SetActive(true);
        }
    }

    public void FireRandomProjectile()
    {
        // Picks the prefab by weighted chance, so the pool lookup and any new instance use that
        // prefab's name.
        GameObject randomProjectile = GetRandomProjectileFromList();

        GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(randomProjectile.name);

        if (instance == null)
        {
            instance = Instantiate(randomProjectile, firingPoints[0].position, Quaternion.identity);

            EnemyProjectilePooler.instance.AddProjectileToPool(randomProjectile.name, instance);
        }
        else
        {
            instance.transform.position = firingPoints[0].position;
        }

        instance.SetActive(false);

        // Without a required target, currentTarget was never locked, so the player's transform is
        // used as the aim point.
        if(!isTargetNeeded)
        {
            currentTarget = StageManager.instance.player.transform;
        }

        Vector2 addedImprecision = new Vector2(currentTarget.position.x, currentTarget.position.y) + (Random.insideUnitCircle * imprecision);

        instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(addedImprecision);

        instance.SetActive(true);
    }

    public void FireProjectileInRandomDestination()
    {
        GameObject prefabToUse = projectilePrefab;

        GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(prefabToUse.name);

        if (instance == null)
        {
            instance = Instantiate(prefabToUse, firingPoints[0].position, Quaternion.identity);

            EnemyProjectilePooler.instance.AddProjectileToPool(prefabToUse.name, instance);
        }
        else
        {
            instance.transform.position = firingPoints[0].position;
        }

        // Atan2 is given randomX as its y argument and randomY as its x argument. For example,
        // randomX 1 and randomY 0 give 90 degrees, so cos is 0 and sin is 1 and the destination
        // lies straight up from this enemy.
        float randomX = Random.Range(-1f, 1f);
        float randomY = Random.Range(-1f, 1f);

        // The angle is converted to degrees here and back to radians below, so the net effect is
        // the radian angle of the random vector.
        float angle = Mathf.Atan2(randomX, randomY) * 180 / Mathf.PI;

        Vector3 destination;

        // For example, minRange 2 and maxRange 5 place the landing point anywhere from 2 to 5
        // units away.
        float rangeBetweenMinMax = Random.Range(minRange, maxRange);

        // The destination is centred on this enemy's transform, not on the firing point, and z is
        // forced to 0.
        destination = new Vector3(transform.position.x + Mathf.Cos((angle * (Mathf.PI / 180))) * rangeBetweenMinMax, transform.position.y + Mathf.Sin((angle * (Mathf.PI / 180))) * rangeBetweenMinMax, 0f);

        instance.SetActive(false);

        instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(destination);

        instance.SetActive(true);
    }

    /// <summary>
    /// Same random angle and distance as FireProjectileInRandomDestination, but the prefab is
    /// chosen by weighted chance.
    /// </summary>
    public void FireRandomProjectileInRandomDestination()
    {
        GameObject randomProjectile = GetRandomProjectileFromList();

        GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(randomProjectile.name);

        if (instance == null)
        {
            instance = Instantiate(randomProjectile, firingPoints[0].position, Quaternion.identity);

            EnemyProjectilePooler.instance.AddProjectileToPool(randomProjectile.name, instance);
        }
        else
        {
            instance.transform.position = firingPoints[0].position;
        }

        float randomX = Random.Range(-1f, 1f);
        float randomY = Random.Range(-1f, 1f);

        float angle = Mathf.Atan2(randomX, randomY) * 180 / Mathf.PI;

        Vector3 destination;

        float rangeBetweenMinMax = Random.Range(minRange, maxRange);

        destination = new Vector3(transform.position.x + Mathf.Cos((angle * (Mathf.PI / 180))) * rangeBetweenMinMax, transform.position.y + Mathf.Sin((angle * (Mathf.PI / 180))) * rangeBetweenMinMax, 0f);

        instance.SetActive(false);

        instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(destination);

        instance.SetActive(true);
    }

    /// <summary>
    /// Each firing point gets its own weighted-random prefab. Its projectile flies along that
    /// point's local right vector to exactly maxRange from this enemy's centre.
    /// </summary>
    public override void FireProjectileFromAllPoints()
    {
        foreach (Transform firingPoint in firingPoints)
        {
            GameObject randomProjectile = GetRandomProjectileFromList();

            GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(randomProjectile.name);

            if (instance == null)
            {
                instance = Instantiate(randomProjectile, firingPoint.position, Quaternion.identity);

                EnemyProjectilePooler.instance.AddProjectileToPool(randomProjectile.name, instance);
            }
            else
            {
                instance.transform.position = firingPoint.position;
            }

            Vector3 destination;

            // The angle comes from the firing point's rotation. For example, a right vector of
            // (0,1) gives 90 degrees, so the projectile lands maxRange straight above this enemy.
            float angle = Mathf.Atan2(firingPoint.transform.right.y, firingPoint.transform.right.x) * 180 / Mathf.PI;

            destination = new Vector3(transform.position.x + Mathf.Cos((angle * (Mathf.PI / 180))) * maxRange, transform.position.y + Mathf.Sin((angle * (Mathf.PI / 180))) * maxRange, 0f);

            instance.SetActive(false);

            instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(destination);

            instance.SetActive(true);
        }
    }

    /// <summary>
    /// Every point fires projectilePrefab along its own facing, but each projectile picks a
    /// separate random distance between minRange and maxRange.
    /// </summary>
    public void FireProjectileFromAllPointsInRandomDestinations()
    {
        foreach (Transform firingPoint in firingPoints)
        {
            GameObject prefabToUse = projectilePrefab;

            GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(prefabToUse.name);

            if (instance == null)
            {
                instance = Instantiate(prefabToUse, firingPoint.position, Quaternion.identity);

                EnemyProjectilePooler.instance.AddProjectileToPool(prefabToUse.name, instance);
            }
            else
            {
                instance.transform.position = firingPoint.position;
            }

            Vector3 destination;

            float angle = Mathf.Atan2(firingPoint.transform.right.y, firingPoint.transform.right.x) * 180 / Mathf.PI;

            float rangeBetweenMinMax = Random.Range(minRange, maxRange);

            destination = new Vector3(transform.position.x + Mathf.Cos((angle * (Mathf.PI / 180))) * rangeBetweenMinMax, transform.position.y + Mathf.Sin((angle * (Mathf.PI / 180))) * rangeBetweenMinMax, 0f);

            instance.SetActive(false);

            instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(destination);

            instance.SetActive(true);
        }
    }

    /// <summary>
    /// Uses projectilePrefab at every point and the fixed maxRange distance, so nothing in this
    /// method is random.
    /// </summary>
    public void FireRandomProjectilesFromAllPoints()
    {
        foreach(Transform firingPoint in firingPoints)
        {
            GameObject instance = EnemyProjectilePooler.instance.GetProjectileFromPool(projectilePrefab.name);

            if (instance == null)
            {
                instance = Instantiate(projectilePrefab, firingPoint.position, Quaternion.identity);

                EnemyProjectilePooler.instance.AddProjectileToPool(projectilePrefab.name, instance);
            }
            else
            {
                instance.transform.position = firingPoint.position;
            }

            Vector3 destination;

            float angle = Mathf.Atan2(firingPoint.transform.right.y, firingPoint.transform.right.x) * 180 / Mathf.PI;

            destination = new Vector3(transform.position.x + Mathf.Cos((angle * (Mathf.PI / 180))) * maxRange, transform.position.y + Mathf.Sin((angle * (Mathf.PI / 180))) * maxRange, 0f);

            instance.SetActive(false);

            instance.GetComponent<EnemyProjectile>().DefineProjectileDestination(destination);

            instance.SetActive(true);
        }
    }

    /// <summary>
    /// Roulette-wheel choice over projectileSpawnChances: a roll in [0, total) selects the first
    /// entry whose running sum exceeds it. For example, weights 1 and 3 give a total of 4; a roll
    /// of 2.5 fails against 1 and passes against 4, so the second prefab is chosen. If no entry is
    /// chosen, including when every weight is zero, the first entry is returned.
    /// </summary>
    GameObject GetRandomProjectileFromList()
    {
        float totalWeight = 0;
        int randomItemID = 0;

        //Generating the total weight

        for (int i = 0; i < projectileSpawnChances.Count; i++)
        {
            totalWeight += projectileSpawnChances[i].spawnChance;
        }

        //Picking the random projectile

        float randomWeight = Random.Range(0, totalWeight);
        float combinedWeight = 0;

        for (int i = 0; i < projectileSpawnChances.Count; i++)
        {
            combinedWeight += projectileSpawnChances[i].spawnChance;

            if (randomWeight < combinedWeight)

            {
                randomItemID = i;
                break;
            }
        }

        return projectileSpawnChances[randomItemID].projectilePrefab;
    }
}
