/*
 * Fish that appears at the end of a dive and attacks according to the dive outcome.
 * DefineParameters sets the impact collider from the outcome, applies level upgrades to spike
 * timing, explosion size, ball count and swipe count, then credits the caught fish to the
 * Fisherman. Update drives a spike phase that StartSpawningSpikes arms and that ends by playing
 * Stop. The other private methods spawn an electric explosion with bouncing balls or a batch of
 * swipes using the stored damage, crit chance and skill ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubaquaticTrailblazerFish : MonoBehaviour
{
    /// <summary>
    /// Both lists are indexed by the dive outcome, so each needs an entry for every outcome index
    /// passed in, or the lookup at the end of DefineParameters throws.
    /// </summary>
    public List<int> amountOfFishPerOutcome = new List<int>();
    public List<FishSize> fishSizePerOutcome = new List<FishSize>();

    public SkillDamageCollider impactDamageCollider;
    public Animator animator;
    public List<Transform> spikeSpawnPoints = new List<Transform>();
    public GameObject spikePrefab;
    public GameObject electricExplosionPrefab;
    public GameObject electricBouncingBallPrefab;
    public GameObject swipePrefab;
    public Transform explosionSpawnPoint;
    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Defaults apply below level 3. For outcome 1, level 3 cuts the spike gap to 0.12 and level 5
    /// raises the duration to 8, taking the spike count from about 16 to about 66.
    /// </summary>
    public float pufferfishDuration = 4;
    public float timeBetweenSpikes = 0.24f;
    public int electricBouncingBallAmount = 4;
    public float swipeMinRange;
    public float swipeMaxRange;
    public int swipeAmountPerAttack = 3;

    /// <summary>
    /// Scale for the electric explosion: 4 by default, or 8 for outcome 2 from level 3.
    /// </summary>
    private float explosionSizeMultiplier = 4;

    private int diveDamage;
    private float critChance;
    private int diveLevel;

    private float pufferFishElapsedTime;
    private float spikeElapsedTime;

    private bool isShootingSpikes;
    private bool isVanishing;

    private int skillID; //Used to visually inform damage is from a skill

    private void Update()
    {
        // Both timers run only between StartSpawningSpikes and the vanish, and nothing clears
        // isVanishing, so the spike phase can happen only once.
        if (isShootingSpikes && !isVanishing)
        {
            pufferFishElapsedTime += Time.deltaTime;
            spikeElapsedTime += Time.deltaTime;

            if (spikeElapsedTime > timeBetweenSpikes)
            {
                // Resetting to 0 instead of subtracting the gap drops each frame's overshoot, so
                // spikes come slightly less often than once per timeBetweenSpikes.
                spikeElapsedTime = 0;
                SpawnSpike();
            }

            if (pufferFishElapsedTime > pufferfishDuration) //Stop spawning and start vanishing
            {
                animator.Play("Stop");
                // Setting the flag stops this block, so Stop is played only once.
                isVanishing = true;
            }
        }
    }

    /// <summary>
    /// Must run right after spawning, since every spawn method reads the damage, level and skill ID
    /// stored here, and the level upgrades must be applied before any attack starts.
    /// </summary>
    public void DefineParameters(int diveOutcomeIndex, int _diveDamage, float _critChance, int _diveLevel, int _skillID)
    {
        diveDamage = _diveDamage;
        critChance = _critChance;
        diveLevel = _diveLevel;
        skillID = _skillID;
        animator.SetFloat("outcomeIndex", diveOutcomeIndex);

        Fisherman fisherman = (Fisherman)StageManager.instance.player;
        

        if (diveOutcomeIndex == 0)
        {
            // Outcome 0 deals a token 1 damage with no knockback or crit chance.
            impactDamageCollider.SetAttributes(1, 0, 0, true);

        }
        else if (diveOutcomeIndex == 1)
        {
            // Outcome 1 deals full dive damage with knockback 2, and its level upgrades affect
            // only the spike phase.
            impactDamageCollider.SetAttributes(diveDamage, 2, critChance, true);
            if (diveLevel >= 3)
            {
                timeBetweenSpikes = 0.12f;
            }
            if (diveLevel >= 5)
            {
                pufferfishDuration = 8;
            }
        }
        else if (diveOutcomeIndex == 2)
        {
            // Outcome 2 deals double damage with knockback 3; level 3 doubles the explosion scale
            // to 8 and level 5 doubles the bouncing balls to 8.
            impactDamageCollider.SetAttributes(diveDamage * 2, 3, critChance, true);
            if (diveLevel >= 3)
            {
                explosionSizeMultiplier = 8;
            }
            if (diveLevel >= 5)
            {
                electricBouncingBallAmount = 8;
            }
        }
        else
        {
            // Any other index deals triple damage with knockback 5, and from level 3 each swipe
            // attack spawns 5 swipes instead of 3.
            if (diveLevel >= 3)
            {
                swipeAmountPerAttack = 5;
            }
            impactDamageCollider.SetAttributes(diveDamage * 3, 5, critChance, true);
        }

        // The catch is credited at once, before any attack plays, using this outcome's count and
        // fish size.
        fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[diveOutcomeIndex], fishSizePerOutcome[diveOutcomeIndex]);
    }

    private void SpawnElectricExplosion()
    {
        // The explosion deals double dive damage with no knockback, scaled by
        // explosionSizeMultiplier.
        GameObject bullet = Instantiate(electricExplosionPrefab, explosionSpawnPoint.position, Quaternion.identity);
        SkillDamageCollider damageCollider = bullet.GetComponent<SkillDamageCollider>();
        damageCollider.SetAttributes(diveDamage * 2, 0, critChance, true);
        damageCollider.transform.localScale *= explosionSizeMultiplier;
        damageCollider.skillID = skillID;

        for (int i = 0; i < electricBouncingBallAmount; i++)
        {
            // Integer Random.Range excludes the upper bound, so any non-empty spawn list gives a
            // valid index; points can repeat, and an empty list makes the lookup throw.
            int randomIndex = Random.Range(0, spikeSpawnPoints.Count);
            GameObject spike = Instantiate(electricBouncingBallPrefab, spikeSpawnPoints[randomIndex].position, Quaternion.identity);
            // Each ball takes only the chosen point's z rotation as its heading.
            spike.transform.localEulerAngles = new Vector3(0, 0, spikeSpawnPoints[randomIndex].localEulerAngles.z);
            BouncingBallProjectile projectileScript = spike.GetComponent<BouncingBallProjectile>();
            projectileScript.DefineParameters(diveDamage, 0, critChance, 2);
            projectileScript.skillID = skillID;
        }
    }

    /// <summary>
    /// Arms the spike phase once, and later calls leave the running timers untouched.
    /// </summary>
    private void StartSpawningSpikes()
    {
        if (!isShootingSpikes)
        {
            isShootingSpikes = true;
        }
    }

    /// <summary>
    /// Each spike starts at a random spawn point, faces along that point's z rotation and deals
    /// full dive damage without knockback.
    /// </summary>
    private void SpawnSpike()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Puff_Shot");
        int randomIndex = Random.Range(0, spikeSpawnPoints.Count);
        GameObject spike = Instantiate(spikePrefab, spikeSpawnPoints[randomIndex].position, Quaternion.identity);
        spike.transform.localEulerAngles = new Vector3(0, 0, spikeSpawnPoints[randomIndex].localEulerAngles.z);
        SkillDamageCollider damageCollider = spike.GetComponent<SkillDamageCollider>();
        damageCollider.SetAttributes(diveDamage, 0, critChance, true);
        damageCollider.skillID = skillID;
    }

    private void SpawnSwipes()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Swordfish_Swipe");
        
        for (int i = 0; i < swipeAmountPerAttack; i++)
        {
            float randomRange = Random.Range(swipeMinRange, swipeMaxRange);

            // Each axis comes from a separate insideUnitCircle sample scaled by a distance between
            // swipeMinRange and swipeMaxRange, so swipes can also land closer than swipeMinRange.
            Vector2 randomPosition = new Vector2(transform.position.x + Random.insideUnitCircle.x * randomRange, transform.position.y + Random.insideUnitCircle.y * randomRange);

            GameObject swipe = Instantiate(swipePrefab, randomPosition, Quaternion.identity);
            // Integer Random.Range gives a whole-degree rotation from 0 to 359.
            swipe.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            SkillDamageCollider damageCollider = swipe.GetComponent<SkillDamageCollider>();
            damageCollider.skillID = skillID;
            // From level 5, swipes pass 1 as the crit chance instead of the player's critChance.
            if (diveLevel >= 5)
            {
                damageCollider.SetAttributes(diveDamage * 3, 0, 1, true);
            }
            else
            {
                damageCollider.SetAttributes(diveDamage * 3, 0, critChance, true);
            }
        }
    }

    /// <summary>
    /// Plays the same Stop state that ends the spike phase but leaves isVanishing unset.
    /// </summary>
    private void FinishAction()
    {
        animator.Play("Stop");
    }
}
