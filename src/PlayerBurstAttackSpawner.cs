/*
 * Spawns a set number of burst attacks around a target, one per interval, and then destroys
 * itself. Each burst lands either on a random enemy within maxRange or at a random point in a ring
 * between minRange and maxRange, and it receives the damage values given to DefineParameters. One
 * overload replaces the prefab while the other keeps the one assigned in the Inspector. Either
 * overload must run before Update does anything.
 */
using UnityEngine;

public class PlayerBurstAttackSpawner : MonoBehaviour
{
    public float minRange;
    public float maxRange;
    public GameObject attackPrefab;
    public bool spawnsOnEnemy;

    float timeBetweenAttacks;
    int attackAmount;
    Transform targetTransform;
    int attackSummonedAmount;
    bool followsTarget;
    float elapsedTime;

    int damage;
    float knockback;
    float critChance;

    bool isInitialized;

    /// <summary>
    /// target must not be null, since the spawner is moved onto it straight away.
    /// </summary>
    public void DefineParameters(int _damage, float _knockback, float _critChance, GameObject _attackPrefab, float _timeBetweenAttacks,
        int _attackAmount, bool _followsTarget, Transform target)
    {
        targetTransform = target;
        attackPrefab = _attackPrefab;
        timeBetweenAttacks = _timeBetweenAttacks;
        attackAmount = _attackAmount;
        followsTarget = _followsTarget;
        transform.position = targetTransform.position;
        damage = _damage;
        knockback = _knockback;
        critChance = _critChance;
        isInitialized = true;
    }

    public void DefineParameters(int _damage, float _knockback, float _critChance, float _timeBetweenAttacks, 
        int _attackAmount, bool _followsTarget, Transform target)
    {
        targetTransform = target;
        timeBetweenAttacks = _timeBetweenAttacks;
        attackAmount = _attackAmount;
        followsTarget = _followsTarget;
        transform.position = targetTransform.position;
        damage = _damage;
        knockback = _knockback;
        critChance = _critChance;
        isInitialized = true;
    }

    private void Update()
    {
        if (!isInitialized)
            return;
        if (followsTarget)
            transform.position = targetTransform.position;

        elapsedTime += Time.deltaTime;

        // The test is strictly greater-than and the timer resets to zero, so an interval of 1 with
        // 4 attacks takes a little over 4 seconds.
        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0;
            SpawnAttack();
            attackSummonedAmount++;

            if (attackSummonedAmount >= attackAmount)
                Destroy(gameObject);
        }
    }

    void SpawnAttack()
    {
        Vector3 newPosition = new Vector3();

        if (spawnsOnEnemy)
        {
            // The search centre is raised 0.16 units above the spawner. Colliders on the enemy,
            // boss and field-event layers all count as targets.
            Collider2D[] enemiesAtArea = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), maxRange,
            LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));

            if (enemiesAtArea.Length > 0)
            {
                // Integer Random.Range excludes the maximum, so every index in the array can be
                // chosen.
                int randomEnemy = Random.Range(0, enemiesAtArea.Length);
                newPosition = enemiesAtArea[randomEnemy].transform.position;
            }
            else
            {
                // With no enemy in range, the burst falls back to the same random ring placement
                // as the other branch.
                float randomY = Random.Range(-1f, 1f);
                float randomX = Random.Range(-1f, 1f);

                float angle = Mathf.Atan2(randomY, randomX) * 180 / Mathf.PI;
                // The radius is uniform between the two ranges, so with 1 and 3 a burst lands
                // anywhere from 1 to 3 units away.
                float radius = Random.Range(minRange, maxRange);

                newPosition = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * radius, transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * radius, 0);
            }
        }
        else
        {
            float randomY = Random.Range(-1f, 1f);
            float randomX = Random.Range(-1f, 1f);

            // The angle comes from a random point in a square, so diagonal directions come up more
            // often than straight ones. Converting to degrees and back with Deg2Rad cancels out.
            float angle = Mathf.Atan2(randomY, randomX) * 180 / Mathf.PI;
            float radius = Random.Range(minRange, maxRange);

            // z is set to 0 rather than taken from the spawner.
            newPosition = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * radius, transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * radius, 0);
        }

        GameObject newBurst = Instantiate(attackPrefab, newPosition, Quaternion.identity);
        // The prefab must carry a BurstAttack. Only damage, knockback and crit chance are passed,
        // with no hit effect.
        newBurst.GetComponent<BurstAttack>().DefineParameters(damage, knockback, critChance);
    }
}
