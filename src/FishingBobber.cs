/*
 * A thrown fishing bobber. DefineParameters sets up the impact hitbox and the fishing line, then
 * starts a straight flight to the destination; FixedUpdate moves it there and, on landing,
 * notifies the Fisherman and allows repositioning. While it floats, RepositionBobber can drag it
 * to a new spot, and patient fishing mode lets Update raise an outcome tier over time. A fish is
 * released through SpawnFish, which rolls a weighted outcome in DefineOutcome, or through
 * SpawnPatientFishingFish, which uses the timed tier. Either path passes damage and status effects
 * to the fish, triggers optional healing, water projectiles and bridge opening, then destroys the
 * bobber. DefineParameters must run before the first physics step, because the flight velocity is
 * computed there.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishingBobber : RandomOutcomePlayerObject
{
    /// <summary>
    /// Impact hitbox. DefineParameters sets its damage, status effects and scale.
    /// </summary>
    public SkillDamageCollider skillDamageCollider;
    private GameObject weaponHitEffect;
    private bool isGoingToDestination;
    /// <summary>
    /// Constant velocity chosen so the flight from startPosition to destination takes exactly
    /// thrownDuration seconds.
    /// </summary>
    protected Vector2 flyingSpeed;
    private float elapsedThrownTime;
    private Vector3 startPosition;
    private Vector3 destination;
    private int damage;
    private float knockback;
    private float critChance;
    private bool isPatientFishing;
    private float elapsedPatientFishingTime;
    private float timeToTurnOutcomeBetter;
    private bool canGuaranteePerfect;
    /// <summary>
    /// Patient fishing tier. Update raises it from 0 up to 2 by time alone; it reaches 3 only when
    /// canGuaranteePerfect is set, or through a 5% roll in SpawnPatientFishingFish.
    /// </summary>
    private int currentPatientFishingOutcome;
    private bool shouldSpawnHealing;
    private float healingDropChance;
    private bool shouldBobberDoDoubleDamage;
    private bool shouldSpawnWaterProjectiles;
    public Animator animator;
    public Rigidbody2D rigidBody;
    public GameObject shockwavePrefab;
    public GameObject healingCollectable;
    public GameObject waterProjectilePrefab;
    public float thrownDuration;
    public GameObject whirlpoolPrefab;
    public GameObject waterPillarPrefab;
    public GameObject waterRipplePrefab;
    /// <summary>
    /// Seconds between water pillars while repositioning at level 4 or higher.
    /// </summary>
    private float delayBetweenWaterPillars = 0.25f;
    private bool shouldSpawnShockwaves;


    private bool isRepositioning;
    private Vector3 repositionDirection;
    public Transform repositionDirectionReference;
    private Vector3 repositionDestination;
    private float repositionSpeed;
    /// <summary>
    /// Gates reposition extras: level 3 and up spawns a whirlpool at the end, 4 and up drops
    /// pillars while moving, and 5 and up doubles pillar damage.
    /// </summary>
    private int currentRepositionLevel;
    private GameObject repositionIndicator;
    public GameObject destinationIndicator;
    private float repositioningElapsedTime;
    public bool canReposition;
    public float minWaterProjectileRange;
    public float maxWaterProjectileRange;
    public Transform circleIndicator;
    public Transform circleArea;
    private int skillID;
    private float shockwaveSizeMultiplier;
    private float goodOutcomeBonusDamage;
    private float greatOutcomeBonusDamage;
    private float perfectOutcomeBonusDamage;
    private List<StatusEffect> statusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatus = new List<float>();
    private List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatusAfterDamage = new List<float>();
    public FishingLine fishingLine;
    public Transform lineConnectingPoint;
    private BridgeFish bridgeFish;
    private float bobberImpactBonusSizeMultiplier;
    /// <summary>
    /// Fraction of damage added to a patient fishing fish. It stays zero unless
    /// ReactToLuringMovement sets it.
    /// </summary>
    private float luringMovementDamageBonus;

    /// <summary>
    /// Skill id given to water pillars in place of skillID.
    /// </summary>
    public int findABetterSpotID;

    private void OnDestroy()
    {
        // DefineParameters detaches the indicator from the bobber, so it is not destroyed with it
        // and must be removed here.
        Destroy(destinationIndicator);
    }

    /// <summary>
    /// Impact damage is base damage, doubled when the flag is set, plus the ceiling of damage times
    /// the bonus fraction. For example, damage 10 and bonus 0.25 give 10 + 3 = 13, or 20 + 3 = 23
    /// when doubled.
    /// </summary>
    public void DefineParameters(Vector3 _destination, int _damage, float _weaponKnockback, float _critChance, GameObject _weaponHitEffect, bool _shouldSpawnHealing, float _healingDropChance, bool _shouldBobberDoDoubleDamage, bool _shouldSpawnWaterProjectiles, int _skillID, float _goodOutcomeBonusDamage, float _greatOutcomeBonusDamage, float _perfectOutcomeBonusDamage, float _bobberImpactBonusDamage, float _bobberImpactSizeMultiplier)
    {
        destination = _destination;
        damage = _damage;
        knockback = _weaponKnockback;
        critChance = _critChance;
        shouldSpawnHealing = _shouldSpawnHealing;
        healingDropChance = _healingDropChance;
        shouldBobberDoDoubleDamage = _shouldBobberDoDoubleDamage;
        shouldSpawnWaterProjectiles = _shouldSpawnWaterProjectiles;
        weaponHitEffect = _weaponHitEffect;
        skillID = _skillID;
        goodOutcomeBonusDamage = _goodOutcomeBonusDamage;
        greatOutcomeBonusDamage = _greatOutcomeBonusDamage;
        perfectOutcomeBonusDamage = _perfectOutcomeBonusDamage;
        bobberImpactBonusSizeMultiplier = _bobberImpactSizeMultiplier;

        if (shouldBobberDoDoubleDamage)
        {
            skillDamageCollider.SetAttributes(damage * 2 + Mathf.CeilToInt(damage * _bobberImpactBonusDamage), knockback, critChance, weaponHitEffect, true);
        }else
        {
            skillDamageCollider.SetAttributes(damage + Mathf.CeilToInt(damage * _bobberImpactBonusDamage), knockback, critChance, weaponHitEffect, true);
        }
        skillDamageCollider.skillID = skillID;
        // The size bonus is added to the x and y scale, not multiplied. For example, scale 1 with
        // bonus 0.5 becomes 1.5.
        skillDamageCollider.transform.localScale = new Vector3(skillDamageCollider.transform.localScale.x + bobberImpactBonusSizeMultiplier, skillDamageCollider.transform.localScale.y + bobberImpactBonusSizeMultiplier, skillDamageCollider.transform.localScale.z);
        // The explicit cast throws if the stage player is not a Fisherman.
        Fisherman fisherman = (Fisherman)StageManager.instance.player;
        fishingLine.DefineOriginPoint(fisherman.fishingLineConectingPoint, 0);
        if (fisherman.IsSharpLineLearned())
        {
            fishingLine.ActivateSharpLine(fisherman.GetSharpLineLevel());
        }

        startPosition = transform.position;
        // Each axis speed is displacement divided by duration. For example, start (0,0),
        // destination (4,2) and duration 0.5 give a velocity of (8,4).
        float displacementX = destination.x - startPosition.x;
        float displacementY = destination.y - startPosition.y;
        flyingSpeed = new Vector2(displacementX / thrownDuration, displacementY / thrownDuration);

        elapsedThrownTime = 0;
        isGoingToDestination = true;
        // Unparenting keeps the marker fixed at the landing spot while the bobber flies.
        destinationIndicator.transform.parent = null;
        destinationIndicator.transform.position = destination;
        destinationIndicator.transform.localScale = new Vector3(destinationIndicator.transform.localScale.x + bobberImpactBonusSizeMultiplier, destinationIndicator.transform.localScale.y + bobberImpactBonusSizeMultiplier, skillDamageCollider.transform.localScale.z);
    }

    /// <summary>
    /// Stores the caller's lists, without copying them, because SpawnFish and
    /// SpawnPatientFishingFish reuse them later. Each chance list is read by the same index as its
    /// effect list, so it must be at least as long. After-damage effects are registered with the
    /// true flag.
    /// </summary>
    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;

        for (int i = 0; i < statusEffects.Count; i++)
        {
            skillDamageCollider.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            skillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }
    }
    
    /// <summary>
    /// Appends to the inherited outcomeChances, so calling this twice doubles the entries.
    /// DefineOutcome and ReactToLuringMovement index entries 1 to 3 directly, so the list needs at
    /// least four values.
    /// </summary>
    public void DefineBobberOutcomes(List<float> _outcomeChances)
    {
        for (int i = 0; i < _outcomeChances.Count; i++)
        {
            outcomeChances.Add(_outcomeChances[i]);
        }
    }
    /// <summary>
    /// Switches to patient mode. From then on, Update's timer and SpawnPatientFishingFish decide
    /// the outcome instead of DefineOutcome.
    /// </summary>
    public void DefinePatientFishingParameters(float _timeToTurnOutcomeBetter, bool _canGuaranteePerfect, bool _shouldSpawnShockwaves, float _shockwaveSizeMultiplier)
    {
        isPatientFishing = true;
        timeToTurnOutcomeBetter = _timeToTurnOutcomeBetter;
        canGuaranteePerfect = _canGuaranteePerfect;
        shouldSpawnShockwaves = _shouldSpawnShockwaves;

        shockwaveSizeMultiplier = _shockwaveSizeMultiplier;
    }

    public void RepositionBobber(GameObject indicator,Vector3 destination, float _repositionSpeed, int repositionlevel)
    {
        // Any earlier indicator is destroyed before the new one replaces it.
        if(repositionIndicator != null)
        {
            Destroy(repositionIndicator);
        }
            
        repositionIndicator = indicator;
        repositioningElapsedTime = 0;
        repositionSpeed = _repositionSpeed;
        currentRepositionLevel = repositionlevel;
        repositionDestination = destination;
        // FixedUpdate steers by the right vector of repositionDirectionReference, so the rotation
        // set here is what aims the movement. For example, direction (0,1) gives an angle of 90
        // degrees.
        repositionDirection = (repositionDestination - transform.position).normalized;

        repositionDirectionReference.eulerAngles = new Vector3(0, 0, Mathf.Atan2(repositionDirection.y, repositionDirection.x) * 180f / Mathf.PI);

        animator.Play("Move");
        isRepositioning = true;
    }

    /// <summary>
    /// Stops the bobber, clears the indicator and returns to the Loop animation. At level 3 or
    /// higher it leaves a whirlpool at the final spot.
    /// </summary>
    private void FinishReposition()
    {
        Destroy(repositionIndicator);
        repositionIndicator = null;
        isRepositioning = false;
        animator.Play("Loop");
        rigidBody.velocity = Vector2.zero;

        if(currentRepositionLevel >= 3)
        {
            SpawnWhirlpool();
        }
    }

    void Update()
    {
        // Nothing here runs until the bobber has landed.
        if (!isGoingToDestination)
        {
            if (isRepositioning && currentRepositionLevel >= 4)
            {
                repositioningElapsedTime += Time.deltaTime;

                // With a 0.25 delay, this gives about four pillars per second. The timer resets to
                // zero, so leftover time is dropped.
                if (repositioningElapsedTime > delayBetweenWaterPillars)
                {
                    repositioningElapsedTime = 0.0f;

                    SpawnWaterPillar();
                }
            }            

            if (isPatientFishing)
            {
                // Tiers 0 to 2 each take timeToTurnOutcomeBetter seconds. Meanwhile circleArea
                // grows from 0 to 1 as a progress meter, squashed to 0.6 on y. For example, with 2
                // seconds needed and 1 elapsed, the scale is 0.5 by 0.3.
                if(currentPatientFishingOutcome < 2)
                {
                    elapsedPatientFishingTime += Time.deltaTime;

                    float newScale = Mathf.Lerp(0.0f, 1.0f, elapsedPatientFishingTime / timeToTurnOutcomeBetter);

                    circleArea.localScale = new Vector3(newScale, newScale * 0.6f, circleArea.localScale.z);
                    // On crossing the threshold: optional shockwave, timer reset, tier up, then
                    // the indicator and area are resized for the new tier.
                    if (elapsedPatientFishingTime> timeToTurnOutcomeBetter)
                    {
                        if (shouldSpawnShockwaves)
                        {
                            SpawnShockwave();
                        }
                        elapsedPatientFishingTime = 0;
                        currentPatientFishingOutcome++;

                        if (currentPatientFishingOutcome == 2)
                        {
                            circleIndicator.localScale = new Vector3(1.5f, 1.5f, circleIndicator.localScale.z);
                            circleArea.localScale = new Vector3(1.0f, 0.6f, circleArea.localScale.z);
                        }
                        else if (currentPatientFishingOutcome == 1)
                        {
                            circleIndicator.localScale = new Vector3(1.0f, 1.0f, circleIndicator.localScale.z);
                            circleArea.localScale = new Vector3(0.0f, 0.0f, circleArea.localScale.z);
                        }
                        else
                        {
                            circleArea.localScale = new Vector3(0.0f, 0.0f, circleArea.localScale.z);
                        }
                    }
                }
                else if(canGuaranteePerfect && currentPatientFishingOutcome < 3)
                {
                    elapsedPatientFishingTime += Time.deltaTime;

                    float newScale = Mathf.Lerp(0.0f, 0.0f, elapsedPatientFishingTime / timeToTurnOutcomeBetter * 2);

                    circleArea.localScale = new Vector3(newScale, newScale * 0.6f, circleArea.localScale.z);

                    if (elapsedPatientFishingTime > timeToTurnOutcomeBetter*2)
                    {
                        if (shouldSpawnShockwaves)
                        {
                            SpawnShockwave();
                        }

                        elapsedPatientFishingTime = 0;
                        currentPatientFishingOutcome++;
                        circleIndicator.localScale = new Vector3(2.5f, 2.5f, circleIndicator.localScale.z);

                        circleArea.localScale = new Vector3(1.0f, 0.6f, circleArea.localScale.z);
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isGoingToDestination)
        {
            // Velocity is reapplied every step. Once the time is up, the position snaps exactly to
            // the destination, so any drift from the physics steps is removed.
            elapsedThrownTime += Time.deltaTime;

            rigidBody.velocity = flyingSpeed;

            if (elapsedThrownTime >= thrownDuration)
            {
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                transform.position = destination;

                Fisherman fisherman = (Fisherman)StageManager.instance.player;
                fisherman.NotifyBobberHitTheWater();
                // Landing enables repositioning, hides the target marker and, in patient mode,
                // shows the tier circle.
                canReposition = true;
                destinationIndicator.gameObject.SetActive(false);

                if (isPatientFishing)
                {
                    circleIndicator.gameObject.SetActive(true);
                }
            }
        } else if (isRepositioning)
        {
            // Moves along the aimed direction at repositionSpeed until within 0.1 units of the
            // target.
            rigidBody.velocity = new Vector2(repositionSpeed * repositionDirectionReference.right.x, repositionSpeed * repositionDirectionReference.right.y);

            if (Vector3.Distance(transform.position, repositionDestination) < 0.1f)
            {
                FinishReposition();
            }            
        }  
    }

    /// <summary>
    /// Stops any reposition, then rolls the outcome and creates the fish with base damage and the
    /// stored status effects. It applies the optional healing and projectiles, opens a bridge if
    /// one was touched, and destroys the bobber.
    /// </summary>
    public void SpawnFish(GameObject fishPrefab, bool isOnBoat)
    {
        isRepositioning = false;
        rigidBody.velocity = Vector2.zero;
        if (repositionIndicator != null)
        {
            Destroy(repositionIndicator);
        }

        int outcomeIndex = DefineOutcome();

        FishingRodFish fish = Instantiate(fishPrefab, transform.position, Quaternion.identity).GetComponent<FishingRodFish>();
        fish.DefineParameters(outcomeIndex, isOnBoat, damage, critChance, skillID, goodOutcomeBonusDamage, greatOutcomeBonusDamage, perfectOutcomeBonusDamage);
        for (int i = 0; i < statusEffects.Count; i++)
        {
            fish.skillDamageCollider.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            fish.skillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }

        if (shouldSpawnHealing)
        {
            if (outcomeIndex > 0)
            {
                // Healing needs an outcome above 0 and a roll at or below the chance. For example,
                // a chance of 0.3 drops health about 30% of the time.
                if (UnityEngine.Random.Range(0.0f, 1.0f) <= healingDropChance)
                {
                    DropHealth();
                }
            }
        }

        if (shouldSpawnWaterProjectiles)
        {
            SpawnWaterProjectiles(outcomeIndex);
        }

        // bridgeFish is filled in by OnTriggerEnter2D. A missing component leaves it null, so this
        // is skipped.
        if (bridgeFish)
        {
            bridgeFish.OpenPassage();
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Uses the timed tier instead of a weighted roll. Tier 2 has a 5% chance to become 3. The fish
    /// is set up after that roll, so it receives the upgraded tier.
    /// </summary>
    public void SpawnPatientFishingFish(GameObject fishPrefab, bool isOnBoat)
    {
        isRepositioning = false;
        rigidBody.velocity = Vector2.zero;
        if (repositionIndicator != null)
        {
            Destroy(repositionIndicator);
        }

        FishingRodFish fish = Instantiate(fishPrefab, transform.position, Quaternion.identity).GetComponent<FishingRodFish>();
        for (int i = 0; i < statusEffects.Count; i++)
        {
            fish.skillDamageCollider.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            fish.skillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }

        if (currentPatientFishingOutcome == 2)
        {
            if (UnityEngine.Random.Range(0f, 1f) < 0.05)
            {
                currentPatientFishingOutcome = 3;
            }
        }

        if (shouldSpawnHealing)
        {
            if (currentPatientFishingOutcome > 0)
            {
                if (UnityEngine.Random.Range(0.0f, 1.0f) <= healingDropChance)
                {
                    DropHealth();
                }
            }
        }

        if (shouldSpawnWaterProjectiles)
        {
            SpawnWaterProjectiles(currentPatientFishingOutcome);
        }

        // Adds the luring bonus on top of base damage. For example, damage 10 and bonus 0.15 give
        // 10 + 2 = 12.
        fish.DefineParameters(currentPatientFishingOutcome, isOnBoat, damage + Mathf.CeilToInt(damage * luringMovementDamageBonus), critChance, skillID, goodOutcomeBonusDamage, greatOutcomeBonusDamage, perfectOutcomeBonusDamage);
        if (bridgeFish)
        {
            bridgeFish.OpenPassage();
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Reuses a pooled collectable, looked up by prefab name, or creates one and registers it with
    /// the pool. It then launches the collectable to a random point within 0.4 units on each axis.
    /// </summary>
    protected void DropHealth()
    {
        GameObject collectable;
        collectable = CollectablesManager.instance.GetCollectableFromPool(healingCollectable.name);
        if (collectable == null)
        {
            collectable = Instantiate(healingCollectable, this.transform.position, Quaternion.identity);
            CollectablesManager.instance.AddCollectableToPool(collectable);
        }
        else
        {
            collectable.transform.position = this.transform.position;
            collectable.SetActive(true);
        }

        float randomOffsetY = UnityEngine.Random.Range(-0.4f, 0.4f);
        float randomOffsetX = UnityEngine.Random.Range(-0.4f, 0.4f);
        Vector3 offsetPosition = new Vector3(randomOffsetX, randomOffsetY, 0.0f);
        Vector3 finalPosition = this.transform.position + offsetPosition;

        collectable.GetComponent<Collectable>().LaunchProjectile(new Vector2(finalPosition.x, finalPosition.y));
    }

    private void SpawnShockwave()
    {
        GameObject shockwave = Instantiate(shockwavePrefab, transform.position, Quaternion.identity);
        shockwave.GetComponentInChildren<SkillDamageCollider>().SetAttributes(damage, 0.0f, critChance, true);
        shockwave.GetComponentInChildren<SkillDamageCollider>().skillID = skillID;
        // The size multiplier scales the shockwave, unlike the additive size bonus on the impact
        // hitbox. It deals base damage with no knockback.
        shockwave.transform.localScale *= shockwaveSizeMultiplier;
    }

    private void SpawnWhirlpool()
    {
        Instantiate(whirlpoolPrefab, transform.position, Quaternion.identity).GetComponent<SuckingWhirlpool>().DefineParameters(currentRepositionLevel);
    }

    public void SpawnWaterPillar()
    {
        WaterPillar waterPillar = Instantiate(waterPillarPrefab, transform.position, Quaternion.identity).GetComponent<WaterPillar>();

        if(currentRepositionLevel >= 5)
        {
            waterPillar.DefineParameters(damage * 2, knockback, critChance, weaponHitEffect);
        }
        else
        {
            waterPillar.DefineParameters(damage, knockback, critChance, weaponHitEffect);
        }

        waterPillar.skillDamageCollider.skillID = findABetterSpotID;
    }

    /// <summary>
    /// The damage parameter hides the damage field, so the ripple uses the caller's value, with
    /// zero knockback.
    /// </summary>
    public void SpawnWaterRipple(int damage)
    {
        BurstAttack burstAttack = Instantiate(waterRipplePrefab, transform.position, Quaternion.identity).GetComponent<BurstAttack>();

        burstAttack.DefineParameters(damage, 0.0f, critChance); ;
    }

    public void CancelBobber()
    {
        Destroy(this.gameObject);
    }

    private void SpawnWaterProjectiles(int outcomeIndex)
    {
        int numberToFire;
        // Projectile count by outcome: 0 fires 1, 1 fires 2, 2 fires 4, 3 fires 6, and any other
        // value fires 2.
        switch (outcomeIndex)
        {
            case 0:
                numberToFire = 1;
                break;
            case 1:
                numberToFire = 2;
                break;
            case 2:
                numberToFire = 4;
                break;
            case 3:
                numberToFire = 6;
                break;
            default:
                numberToFire = 2;
                break;
        }
        for (int i = 0; i < numberToFire; i++)
        {
            WaterProjectile waterProjectile = Instantiate(waterProjectilePrefab, transform.position, Quaternion.identity).GetComponent<WaterProjectile>();

            float offsetY = UnityEngine.Random.Range(-1.0f, 1.0f);
            float offsetX = UnityEngine.Random.Range(-1.0f, 1.0f);
            Vector3 destination;
            // The direction comes from a random offset turned into degrees and then back to
            // radians. The distance is random between the min and max range.
            float angle = Mathf.Atan2(offsetY, offsetX) * 180 / Mathf.PI;
            float range = UnityEngine.Random.Range(minWaterProjectileRange, maxWaterProjectileRange);

            destination = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

            waterProjectile.DefineParameters(destination, damage, critChance, skillID);
        }
    }

    /// <summary>
    /// First adds any learned skill bonuses to entries 2 and 3; these changes stay in the list. It
    /// then picks the first index whose running total exceeds a random value in 0 to sum. For
    /// example, chances 50, 30, 15, 5 with a roll of 72 give running totals 50 and then 80, so
    /// index 1. If no total exceeds the roll, the result stays 0.
    /// </summary>
    public int DefineOutcome()
    {
        float sum = 0;
        int favoredIndex = 0;

        Fisherman fisherman = (Fisherman)StageManager.instance.player;

        if (fisherman.IsBlessingOfTheSeaLearned())
        {
            outcomeChances[2] += fisherman.GetBlessingOfTheSeaGreatBonus();
            outcomeChances[3] += fisherman.GetBlessingOfTheSeaPerfectBonus();
        }
        if (fisherman.IsFoodChainLearned())
        {
            outcomeChances[2] += fisherman.GetFoodChainBuff();
            outcomeChances[3] += fisherman.GetFoodChainPerfectBuff();
        }
        for (int i = 0; i < outcomeChances.Count; i++)
        {
            sum += outcomeChances[i];
        }
        float rng = UnityEngine.Random.Range(0.0f, sum);

        float aux = 0.0f;
        for (int i = 0; i < outcomeChances.Count; i++)
        {
            aux += outcomeChances[i];
            if (rng < aux)
            {
                favoredIndex = i;
                break;
            }
        }
        // Lucky Charm can raise a result of 0 to 1, or else counts the miss. Food Chain grows on a
        // result of 1 and resets on 2 or higher.
        if (favoredIndex == 0)
        {
            if (fisherman.IsLuckyCharmLearned())
            {
                if (fisherman.ShouldLuckyCharmActivate())
                {
                    favoredIndex = 1;
                }
                else
                {
                    fisherman.IncreaseLuckyCharmCounter();
                }
            }
        }
        else if (favoredIndex == 1)
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.IncreaseFoodChainBuff();
            }
        }
        else if (favoredIndex == 2)
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.ResetFoodChainBuff();
            }
        }
        else
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.ResetFoodChainBuff();
            }
        }

        return favoredIndex;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Remembers a BridgeFish on an overlapped PlayerObject. An object without one overwrites
        // the field with null.
        if (collision.CompareTag("PlayerObject")) 
        {
            bridgeFish = collision.GetComponent<BridgeFish>();
        }
    }
    /// <summary>
    /// In patient mode the damage bonus replaces any earlier value. Otherwise the bonus is added to
    /// tiers 1 to 3 at full, half and a third, and it accumulates across calls. For example, 0.3
    /// adds 0.3, 0.15 and 0.1.
    /// </summary>
    public void ReactToLuringMovement(float damageBonus, float outcomeBonus)
    {
        if (isPatientFishing)
        {
            luringMovementDamageBonus = damageBonus;
        }else
        {
            outcomeChances[1] += outcomeBonus;
            outcomeChances[2] += outcomeBonus/2;
            outcomeChances[3] += outcomeBonus/3;
        }        
    }
}
