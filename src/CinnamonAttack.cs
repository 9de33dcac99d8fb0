/*
 * Runs one cinnamon spike attack at its placed position. DefineParameters sets the stats and gives
 * the object's own hit collider the candied debuff and an optional slow. Update first waits 1.5 s;
 * then StartSpawningSpikes either ends the attack or begins a phase of spawning spikes. In that
 * phase it spawns one spike per delay at random spots within skillRadius until skillDuration
 * passes, then destroys itself.
 */
using UnityEngine;

public class CinnamonAttack : MonoBehaviour
{
    public GameObject spikePrefab;
    public GameObject bigSpikePrefab;

    public GameObject damageEffect;

    public StatusEffect candiedEffect;

    public SlowDebuff slowDebuff;

    public SkillDamageCollider skillDamageCollider;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private float skillDuration;
    private float skillRadius;

    private float delayBetweenSpikes;

    private float elapsedTime;
    private float elapsedTimeBetweenSpikes;

    private bool shouldSpawnSpikes;
    private bool shouldSpawnBigSpikes;

    private bool isSpawning;

    private bool shouldCauseSlow;

    private float slowStrength;

    // Update is called once per frame
    void Update()
    {
        if (isSpawning)
        {
            elapsedTime += Time.deltaTime;

            elapsedTimeBetweenSpikes += Time.deltaTime;
            if (elapsedTimeBetweenSpikes > delayBetweenSpikes)
            {
                // Resetting to 0 drops any overshoot, so spikes come at most once per frame and
                // slightly slower than delayBetweenSpikes. For example, a delay of 0.2 and a
                // duration of 2 give just under 10 spikes.
                elapsedTimeBetweenSpikes = 0f;

                SpawnSpike();
            }

            // A spike can still spawn in the frame the duration runs out, since the spawn check
            // comes first.
            if (elapsedTime > skillDuration)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > 1.5f)
            {
                // Resetting here makes skillDuration count from the start of spawning, not from
                // placement.
                elapsedTime = 0;
                StartSpawningSpikes();
            }
        }
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float duration, float _skillRadius, float _delayBetweenSpikes, bool _shouldSpawnSpikes, 
        bool _shouldCauseSlow, bool _shouldSpawnBigSpikes, float _slowStrength)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDuration = duration;
        skillRadius = _skillRadius;
        delayBetweenSpikes = _delayBetweenSpikes;
        shouldSpawnSpikes = _shouldSpawnSpikes;
        shouldCauseSlow = _shouldCauseSlow;
        shouldSpawnBigSpikes = _shouldSpawnBigSpikes;

        slowStrength = _slowStrength;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        skillDamageCollider.SetStatusEffect(candiedEffect);

        if(shouldCauseSlow)
        {
            SlowDebuff slow = Instantiate(slowDebuff);
            slow.slowMultiplier = slowStrength;
            skillDamageCollider.SetStatusEffect(slow);
        }
            


    }

    public void StartSpawningSpikes()
    {
        if (shouldSpawnSpikes)
            isSpawning = true;
        else
        {
            // Without spikes the attack ends after the 1.5 s wait, so its own collider is its only
            // damage source.
            Destroy(gameObject);
        }
            
    }

    private void SpawnSpike()
    {
        // insideUnitCircle gives a point with z of 0, which is scaled to skillRadius and then
        // offset by this object's position.
        Vector3 randomPosition = (Vector3)Random.insideUnitCircle * skillRadius;

        SkillDamageCollider spike;

        if(shouldSpawnBigSpikes)
        {
            GameObject spawnedSpike = Instantiate(bigSpikePrefab, randomPosition + transform.position, Quaternion.identity);
            spike = spawnedSpike.GetComponent<SkillDamageCollider>();                     

            spike.SetAttributes(Mathf.RoundToInt(skillDamage), skillKnockback, critChance, damageEffect, true);
        }
        else
        {
            GameObject spawnedSpike = Instantiate(spikePrefab, randomPosition + transform.position, Quaternion.identity);
            spike = spawnedSpike.GetComponent<SkillDamageCollider>();


            // Small spikes deal a quarter of the damage, rounded; for example, 12 becomes 3.
            spike.SetAttributes(Mathf.RoundToInt(skillDamage * 0.25f), skillKnockback, critChance, damageEffect, true);

        }

        spike.SetStatusEffect(candiedEffect);

        if(shouldCauseSlow)
        {
            // Each spike gets its own SlowDebuff copy with the slow strength set.
            SlowDebuff slow = Instantiate(slowDebuff);
            slow.slowMultiplier = slowStrength;
            spike.SetStatusEffect(slow);
        }

        // Each spike removes itself 1.4 s after spawning, whatever state the attack is in.
        Destroy(spike.gameObject, 1.4f);

    }

}
