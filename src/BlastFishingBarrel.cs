/*
 * Throws a barrel in a straight line to a target over a fixed time, then bursts it into a water
 * pillar and rolls a weighted outcome that decides whether fish pour out. DefineParameters must be
 * called right after spawning. It copies the base outcome chances, sets a constant velocity and
 * detaches the target marker. FixedUpdate moves the barrel until the flight time is used up, then
 * calls SpawnWaterPillar, which ends in DefineOutcome. That outcome either destroys the barrel at
 * once or turns on the timed fish spawning run by Update, which destroys the barrel once the last
 * fish is out.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlastFishingBarrel : RandomOutcomePlayerObject
{
    public GameObject waterPillarPrefab;
    public GameObject fishPrefab;
    public IgniteDebuff igniteDebuff;
    public GameObject damageEffect;
    public Rigidbody2D rigidBody;
    public GameObject destinationIndicator;
    /// <summary>
    /// Radius of the random sphere around the landed barrel in which each fish appears.
    /// </summary>
    public float fishSpawnRange;

    float thrownDuration;
    int skillDamage;
    float skillKnockback;
    float critChance;
    bool isGoingToDestination;
    protected Vector2 flyingSpeed;
    float elapsedThrownTime;
    Vector3 startPosition, destination;

    bool shouldBarrelDoMoreDamage;
    bool shouldCauseIgnite;
    bool shouldSpawnMoreFish;
    float delayBetweenFish;
    int amountOfFishToSpawn, amountOfFishSpawned;
    bool isSpawningFish;
    bool isFishBig;
    float fishSpawnElapsedTime;

    FishyBusiness skillRef;
    int skillID;

    void OnDestroy()
    {
        // The indicator is unparented in DefineParameters, so it would not go away with the barrel
        // unless destroyed here.
        Destroy(destinationIndicator);
    }

    public void DefineParameters(Vector3 _destination, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, List<float> _outcomeChances, bool _shouldCauseIgnite, bool _shouldBarrelDoMoreDamage, bool _shouldSpawnMoreFish, FishyBusiness _skillRef, int _skillID)
    {
        // Adds each chance to the inherited outcomeChances, so DefineOutcome later rolls against,
        // and adds bonuses to, this barrel's own entries.
        for (int i = 0; i < _outcomeChances.Count; i++) {
            outcomeChances.Add(_outcomeChances[i]);
        }

        thrownDuration = _thrownDuration;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldCauseIgnite = _shouldCauseIgnite;
        shouldBarrelDoMoreDamage = _shouldBarrelDoMoreDamage;
        shouldSpawnMoreFish = _shouldSpawnMoreFish;
        skillRef = _skillRef;
        skillID = _skillID;

        destination = _destination;
        // The barrel's current position is taken as the start, so it must already sit at the throw
        // point when this is called.
        startPosition = transform.position;

        float distanceX = destination.x - startPosition.x;
        float distanceY = destination.y - startPosition.y;

        // Velocity per second that covers the whole distance in exactly thrownDuration; for
        // example an offset of (6, -3) over 1.5 s gives (4, -2).
        flyingSpeed = new Vector2(distanceX / thrownDuration, distanceY / thrownDuration);
        elapsedThrownTime = 0f;
        isGoingToDestination = true;

        // Detaching keeps the marker fixed on the landing spot while the barrel moves.
        destinationIndicator.transform.parent = null;
        destinationIndicator.transform.position = destination;
    }

    void Update()
    {
        // Runs only after DefineOutcome picks a fish outcome: one fish every delayBetweenFish
        // seconds, so 15 fish at 0.25 s take about 3.75 s before the barrel is destroyed.
        if (isSpawningFish) {
            fishSpawnElapsedTime += Time.deltaTime;

            if (fishSpawnElapsedTime > delayBetweenFish) {
                fishSpawnElapsedTime = 0;

                SpawnFish();
                amountOfFishSpawned++;

                if (amountOfFishSpawned >= amountOfFishToSpawn) {
                    Destroy(gameObject);
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isGoingToDestination) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so flight time
            // advances once per physics step.
            elapsedThrownTime += Time.deltaTime;

            // Velocity is set again every step, so the flight keeps its speed even if something
            // else changes the body's velocity.
            rigidBody.velocity = flyingSpeed;

            if (elapsedThrownTime >= thrownDuration) {
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                // Snapping to the destination removes any overshoot from the last physics step
                // before the pillar spawns there.
                transform.position = destination;
                destinationIndicator.gameObject.SetActive(false);

                SpawnWaterPillar();
            }
        }
    }

    public void SpawnFish()
    {
        // insideUnitSphere also gives a random z offset, not only x and y.
        Vector3 spawnPos = transform.position + Random.insideUnitSphere * fishSpawnRange;

        BlastFishingFish fish = Instantiate(fishPrefab, spawnPos, Quaternion.identity).GetComponent<BlastFishingFish>();
        // Integer division halves the skill damage for each fish (15 becomes 7); BlastFishingFish
        // doubles it again for big fish.
        fish.DefineParameters(skillDamage / 2, skillKnockback, critChance, isFishBig);
    }

    public void SpawnWaterPillar()
    {
        WaterPillar waterPillar = Instantiate(waterPillarPrefab, transform.position, Quaternion.identity).GetComponent<WaterPillar>();
        
        // With this upgrade the pillar deals double the skill damage; knockback and crit chance
        // stay the same.
        if (shouldBarrelDoMoreDamage) {
            waterPillar.DefineParameters(skillDamage * 2, skillKnockback, critChance, damageEffect);
        }
        else {
            waterPillar.DefineParameters(skillDamage, skillKnockback, critChance, damageEffect);
        }

        if (shouldCauseIgnite) {
            // Instantiate clones the debuff asset, so this pillar gets its own copy; the field
            // then points to that clone.
            igniteDebuff = Instantiate(igniteDebuff);
            waterPillar.skillDamageCollider.SetStatusEffect(igniteDebuff, 1f);
        }

        waterPillar.skillDamageCollider.skillID = skillID;

        // The outcome is rolled only at landing, after the pillar exists.
        DefineOutcome();
    }

    /// <summary>
    /// Weighted roll over outcomeChances. Index 0 destroys the barrel, 1 spawns 10 fish every 0.5
    /// s, 2 spawns 15 every 0.25 s, and 3 or higher spawns 20 big fish every 0.25 s. Bonuses are
    /// added straight into outcomeChances, so entries 2 and 3 must exist.
    /// </summary>
    public void DefineOutcome()
    {
        float threshold = 0f;
        int outcome = 0;

        Fisherman playerRef = StageManager.instance.player as Fisherman;

        if (playerRef.IsBlessingOfTheSeaLearned()) {
            outcomeChances[2] += playerRef.GetBlessingOfTheSeaGreatBonus();
            outcomeChances[3] += playerRef.GetBlessingOfTheSeaPerfectBonus();
        }

        if (playerRef.IsFoodChainLearned()) {
            outcomeChances[2] += playerRef.GetFoodChainBuff();
            outcomeChances[3] += playerRef.GetFoodChainPerfectBuff();
        }

        // The chances are summed rather than assumed to total 1; for example [0.4, 0.3, 0.2, 0.1]
        // plus a 0.1 great bonus gives a threshold of 1.1.
        for (int i = 0; i < outcomeChances.Count; i++) {
            threshold += outcomeChances[i];
        }

        float randomVal = Random.Range(0f, threshold);
        float currentProb = 0f;

        // Walks the running total until it passes the roll: with [0.4, 0.3, 0.3, 0.1] and a roll
        // of 0.75, the totals are 0.4, 0.7 and 1.0, so the outcome is 2.
        for (int i = 0; i < outcomeChances.Count; i++) {
            currentProb += outcomeChances[i];
            if (randomVal < currentProb) {
                outcome = i;
                break;
            }
        }

        // Lucky Charm either turns a miss into outcome 1 or advances its counter toward
        // activating.
        if (outcome == 0 && playerRef.IsLuckyCharmLearned()) {
            if (playerRef.ShouldLuckyCharmActivate()) {
                outcome = 1;
            }
            else {
                playerRef.IncreaseLuckyCharmCounter();
            }
        }

        if (outcome == 0) {
            // A miss ends the barrel at once, with no fish.
            Destroy(gameObject);
        }
        else if (outcome == 1) {
            delayBetweenFish = 0.5f;
            amountOfFishToSpawn = 10;

            if (shouldSpawnMoreFish) {
                amountOfFishToSpawn += 5;
            }

            isSpawningFish = true;

            // Food Chain's buff grows on outcome 1 and is reset on outcome 2 or higher.
            if (playerRef.IsFoodChainLearned()) {
                playerRef.IncreaseFoodChainBuff();
            }
        }
        else if (outcome == 2) {
            delayBetweenFish = 0.25f;
            amountOfFishToSpawn = 15;

            if (shouldSpawnMoreFish) {
                amountOfFishToSpawn += 5;
            }

            isSpawningFish = true;

            if (playerRef.IsFoodChainLearned()) {
                playerRef.ResetFoodChainBuff();
            }
        }
        else {
            // This branch covers index 3 and any higher index, and is the only one that makes the
            // fish big.
            isFishBig = true;
            delayBetweenFish = 0.25f;
            amountOfFishToSpawn = 20;

            if (shouldSpawnMoreFish) {
                amountOfFishToSpawn += 5;
            }

            isSpawningFish = true;

            if (playerRef.IsFoodChainLearned()) {
                playerRef.ResetFoodChainBuff();
            }
        }

        // Reports the final outcome, including any Lucky Charm change, to the owning skill.
        skillRef.CheckPassionateFishing(outcome);
    }
}
