/*
 * Spawns a fixed number of copies of an attack prefab at random points around itself, one each
 * time its timer passes the interval, and then destroys itself. DefineParameters must be called
 * first, because Update does nothing until it has run. It reads the player's transform from
 * StageManager, places itself there and can keep following it.
 */
using UnityEngine;

public class AttackSpawner : MonoBehaviour
{
    GameObject attackPrefab;
    float timeBetweenAttacks;
    float summonRadius;
    int attackAmount;
    Transform characterTransform;
    int attackSummonedAmount;
    bool followsCharacter;
    float elapsedTime;
    bool isInitialized;

    public void DefineParameters(GameObject _attackPrefab, float _timeBetweenAttacks, int _attackAmount, float _summonRadius, bool _followsCharacter)
    {
        characterTransform = StageManager.instance.player.transform;
        attackPrefab = _attackPrefab;
        timeBetweenAttacks = _timeBetweenAttacks;
        attackAmount = _attackAmount;
        summonRadius = _summonRadius;
        followsCharacter = _followsCharacter;
        transform.position = characterTransform.position;
        isInitialized = true;
    }

    private void Update()
    {
        if (!isInitialized)
            return;
        if(followsCharacter)
            transform.position = characterTransform.position;

        elapsedTime += Time.deltaTime;

        // The test is strictly greater-than and leftover time is dropped by the reset to zero.
        // With an interval of 0.5, each spawn comes on the first frame after half a second has
        // built up again.
        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0;
            SpawnAttack();
            attackSummonedAmount++;

            // If attackAmount is zero or less, the spawner still fires once before this check
            // destroys it.
            if(attackSummonedAmount >= attackAmount)
                Destroy(gameObject);
        }
    }

    void SpawnAttack()
    {
        Vector2 newPosition = new Vector2(transform.position.x, transform.position.y) + Random.insideUnitCircle * summonRadius;
        Instantiate(attackPrefab, newPosition, Quaternion.identity);
    }
}
