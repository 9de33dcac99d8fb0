/*
 * Spawns a burst of StakeLanceProjectile stakes around one point over time. DefineParameters
 * stores the values and at once places the first stake on the centre. Update then adds one stake
 * each time delayBetweenStakes passes, at random spots within skillRadius. With the impact wave
 * on, one extra stake follows the regular ones: it lands on the centre with double damage and a
 * larger scale. The object destroys itself once the required number of stakes has been spawned.
 */
using UnityEngine;

public class StakeLanceAttack : MonoBehaviour
{
    public GameObject stakePrefab;

    public GameObject damageEffect;

    private int skillDamage;

    private float skillKnockback;

    private float critChance;

    private float skillRadius;

    private float delayBetweenStakes;

    private float elapsedTimeBetweenSpikes;

    private int stakeAmount;

    /// <summary>
    /// Counts every stake spawned so far, including the opening one.
    /// </summary>
    private int currentAmountOfStakesSpawned;

    private float lastStakeSizeMultiplier;

    private bool isImpactWaveActive;

    private void Update()
    {
        elapsedTimeBetweenSpikes += Time.deltaTime;
        // Strict greater-than plus one spawn per call means at most one stake per frame, even with
        // a zero delay.
        if (!(elapsedTimeBetweenSpikes > delayBetweenStakes))
        {
            return;
        }
        // Resetting to zero drops any overshoot, so frame timing can stretch each interval a
        // little.
        elapsedTimeBetweenSpikes = 0f;
        SpawnSpike();
        if (isImpactWaveActive)
        {
            // Example: stakeAmount 5 with the wave gives the opening stake, four random ones and
            // the big one, six in total, before destruction.
            if (currentAmountOfStakesSpawned >= stakeAmount + 1)
            {
                Object.Destroy(base.gameObject);
            }
        }
        else if (currentAmountOfStakesSpawned >= stakeAmount)
        {
            Object.Destroy(base.gameObject);
        }
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float _skillRadius, float _delayBetweenStakes, int _stakeAmount, bool _isImpactWaveActive, float _lastStakeSizeMultiplier)
    {
        stakeAmount = _stakeAmount;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillRadius = _skillRadius;
        delayBetweenStakes = _delayBetweenStakes;
        isImpactWaveActive = _isImpactWaveActive;
        lastStakeSizeMultiplier = _lastStakeSizeMultiplier;
        stakeAmount = _stakeAmount;
        StakeLanceProjectile stakeLanceProjectile = Object.Instantiate(stakePrefab, base.transform.position, Quaternion.identity).GetComponent<StakeLanceProjectile>();
        stakeLanceProjectile.DefineParameters(skillDamage, skillKnockback, critChance, damageEffect, false);
        // About half of the stakes are mirrored horizontally by negating the x scale.
        if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
        {
            stakeLanceProjectile.transform.localScale = new Vector3(stakeLanceProjectile.transform.localScale.x * -1f, stakeLanceProjectile.transform.localScale.y, stakeLanceProjectile.transform.localScale.z);
        }
        // The opening stake counts toward stakeAmount, so Update adds stakeAmount minus one
        // regular stakes.
        currentAmountOfStakesSpawned++;
        // A single-stake attack without the impact wave needs no Update loop, so it removes itself at once.
        if (stakeAmount == 1 && !isImpactWaveActive)
        {
            Object.Destroy(base.gameObject);
        }
    }

    private void SpawnSpike()
    {
        // insideUnitCircle is a Vector2 widened to z 0, so stakes scatter within skillRadius in
        // the plane.
        Vector3 randomOffset = UnityEngine.Random.insideUnitCircle * skillRadius;
        StakeLanceProjectile stakeLanceProjectile;
        if (isImpactWaveActive)
        {
            // The big stake comes when exactly stakeAmount stakes exist, which is right after the
            // last regular one.
            if (currentAmountOfStakesSpawned == stakeAmount)
            {
                stakeLanceProjectile = Object.Instantiate(stakePrefab, base.transform.position, Quaternion.identity).GetComponent<StakeLanceProjectile>();
                // Doubles damage, and the true flag makes the projectile play the big-stake sound.
                stakeLanceProjectile.DefineParameters(skillDamage * 2, skillKnockback, critChance, damageEffect, true);
                stakeLanceProjectile.transform.localScale *= lastStakeSizeMultiplier;
            }
            else
            {
                stakeLanceProjectile = Object.Instantiate(stakePrefab, randomOffset + base.transform.position, Quaternion.identity).GetComponent<StakeLanceProjectile>();
                stakeLanceProjectile.DefineParameters(skillDamage, skillKnockback, critChance, damageEffect, false);
            }
        }
        else
        {
            stakeLanceProjectile = Object.Instantiate(stakePrefab, randomOffset + base.transform.position, Quaternion.identity).GetComponent<StakeLanceProjectile>();
            stakeLanceProjectile.DefineParameters(skillDamage, skillKnockback, critChance, damageEffect, false);
        }
        if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
        {
            stakeLanceProjectile.transform.localScale = new Vector3(stakeLanceProjectile.transform.localScale.x * -1f, stakeLanceProjectile.transform.localScale.y, stakeLanceProjectile.transform.localScale.z);
        }
        currentAmountOfStakesSpawned++;
    }
}
