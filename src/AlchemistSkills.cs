/*
 * Runs the Alchemist's two active skills. BotanicMarvel throws a seed toward the crosshair or the
 * aim direction and passes its level-scaled parameters to a BotanicMarvelSeed. Once the seed
 * lands, it waits for another skill to react with it. That reaction picks one of four flower
 * types, and the Update state machine plus animation callbacks then run attack cycles until the
 * flower vanishes. ChemistRefuge spawns a ChemistRefugeWall, which waits for its opening
 * animation, toggles its puddle colliders on a timer and shuts them off when its duration ends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Active skill that throws a seed; its public fields are copied into each seed at cast time, so a
/// level-up only affects seeds thrown afterwards.
/// </summary>
public class BotanicMarvel : CharacterSkill
{
    public GameObject skillPrefab;        

    public float skillRange;

    #region Upgrade parameters
    // Fire Flower
    public float seedDuration;
    public int chanderosePetalAmount;
    public int chanderosePetalCycleAmount;
    public float chanderosePetalRange;
    public float chanderosePetalInterval;
    private float chanderosePetalSizeMultiplier = 1;

    // Electric Flower
    public int sunpanelFlowerRayAmount;
    public float sunpanelFlowerRayDuration;
    public float sunpanelFlowerRayInterval;
    private float sunpanelFlowerRaySizeMultiplier = 1;

    // Poison Flower
    public float rafflesiaCycleInterval;
    public int rafflesiaBlobCycleAmount;
    private bool rafflesiaShouldSpawnGiantBlob = false;

    // Dark Flower
    public int daisyAttackAmount;
    public float daisyAttackDelay;
    public float daisyRange;
    #endregion

    /// <summary>
    /// Cached in InitializeSkill; null when the player is not an Alchemist, and ApplySkillEffect
    /// reads it unconditionally.
    /// </summary>
    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        alchemist = StageManager.instance.player as Alchemist;
    }

    /// <summary>
    /// Each level applies its changes once, on reaching it, so the effects stack: by level 5 the
    /// petal amount has gained 4 and the daisy attack amount has gained 3.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            IncreaseNumberOfUses(1);
        }
        else if(currentLevel == 3)
        {
            chanderosePetalAmount += 2;
            sunpanelFlowerRayAmount += 2;
            rafflesiaBlobCycleAmount++;
            daisyAttackAmount++;
        }
        else if(currentLevel == 4)
        {
            // Halves the interval, e.g. 1.0 becomes 0.5, which doubles the attack rate of the
            // fire, electric and dark flowers.
            chanderosePetalInterval -= chanderosePetalInterval * 0.5f;
            sunpanelFlowerRayInterval -= sunpanelFlowerRayInterval * 0.5f;
            daisyAttackDelay -= daisyAttackDelay * 0.5f;
            rafflesiaBlobCycleAmount++;

        }
        else if(currentLevel == 5)
        {
     
            chanderosePetalAmount += 2;
            chanderosePetalCycleAmount++;

            sunpanelFlowerRayAmount += 5;
            daisyAttackAmount += 2;

            // Makes the poison flower end with one extra, larger blob after its normal cycles.
            rafflesiaShouldSpawnGiantBlob = true;
        }
    }

    /// <summary>
    /// Computes the landing point, configures the seed, then counts down the remaining uses before
    /// cooldown.
    /// </summary>
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {

        // We need to calculate where the skill should go
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        // Converting the angle back with cos and sin gives the normalized direction times
        // skillRange, e.g. direction (0,1) with range 5 lands 5 units above the character.
        Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * skillRange,
                                      characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * skillRange,
                                      0f);
        GameObject newSkillObj = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        BotanicMarvelSeed s = newSkillObj.GetComponent<BotanicMarvelSeed>();

        // With mouse aiming, the crosshair position replaces the computed destination, so the
        // throw distance is not capped by skillRange.
        if (!StageManager.instance.player.IsBeingControlledByGamepad()) {
        Vector3 crosshairPosition = StageManager.instance.player.GetCrosshairPosition();
            direction = (crosshairPosition - characterTransform.position).normalized;
            destination = new Vector3(crosshairPosition.x, crosshairPosition.y, 0);
        }
        float bonusCrit = 0;
        // The Vengeful Strike bonus is added to the crit chance only while it is active at the
        // moment of casting.
        if(alchemist.IsVengefulStrikeActive())
        {
            bonusCrit = alchemist.GetVengefulStrikeCritBonus();
        }

        s.DefineProjectileParameters(skillDamage, skillKnockback, _critChance + bonusCrit);
        s.DefineParameters(seedDuration, chanderosePetalAmount, chanderosePetalCycleAmount, chanderosePetalRange, chanderosePetalInterval, sunpanelFlowerRayAmount, sunpanelFlowerRayDuration, sunpanelFlowerRayInterval, rafflesiaBlobCycleAmount, rafflesiaCycleInterval, rafflesiaShouldSpawnGiantBlob, daisyAttackAmount, daisyAttackDelay, daisyRange);
        s.DefineProjectileDestination(destination);
        // Reducing the number of uses
        currentNumberOfUses--;
        UpdateNumberOfUses(false);
        // With numberOfUses 2, two casts are allowed; the second brings the count to 0, refills it
        // and starts the cooldown.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }

    }
}

/// <summary>
/// Thrown seed that lands, then turns into a flower whose behaviour depends on which skill type
/// reacted with it; animation callbacks drive the attack cycles.
/// </summary>
public class BotanicMarvelSeed : PlayerArchProjectile, IReactiveSkill
{
    public Animator animator;

    public SkillReactionCollider reactionCollider;
    public Collider2D reactionCollision;

    public SkillDamageCollider daisyAttackCollider;



    #region Common attributes
    // We store each skills prefab here
    public GameObject chanderosePetalPrefab;
    private int chanderosePetalAmount;
    private int chanderosePetalCycleAmount;
    private float chanderosePetalRange;
    private float chanderosePetalInterval;
    private float chanderosePetalSizeMultiplier;
    /// <summary>
    /// Counters from here on track completed cycles and are compared against the configured amounts
    /// to decide when the flower stops.
    /// </summary>
    private int currentPetalCycles;

    public GameObject sunpanelFlowerRayPrefab;
    private int sunpanelFlowerRayAmount;
    private float sunpanelFlowerRayDuration;
    private float sunpanelFlowerRayInterval;
    private float sunpanelFlowerRaySizeMultiplier;
    private int currentSunRaysSummoned;
    /// <summary>
    /// Flips after each spawned sun ray, so consecutive rays alternate sweeping right and left.
    /// </summary>
    private bool sunrayGoesRight;

    public GameObject rafflesiaPoisonBlobPrefab;
    private float rafflesiaCycleInterval;
    private int rafflesiaBlobCycleAmount;
    private bool rafflesiaShouldSpawnGiantBlob;
    /// <summary>
    /// Set once the normal poison cycles are done and a giant blob is enabled, so the next attack
    /// plays the super variant.
    /// </summary>
    private bool isOnLastRafflesiaCycle = false;
    private int currentRafflesiaCycle;

    private int daisyAttackAmount;
    private float daisyAttackDelay;
    private float daisyRange;
    private int currentDaisyAttacksPerformed;

    #endregion

    /// <summary>
    /// Stamped onto every spawned damage collider so their hits are attributed to this skill.
    /// </summary>
    private int skillID = 139;
    #region Runtime attributes
    private float seedDuration;
    /// <summary>
    /// Guards ReactToOtherSkill so a seed becomes at most one flower.
    /// </summary>
    private bool alreadyReacted;
    #endregion

    private enum FlowerType
    {
        None,
        Fire,
        Poison,
        Electric,
        Dark
    }

    /// <summary>
    /// Stays None until a reaction; in that state the seed only counts down to vanishing.
    /// </summary>
    private FlowerType currentType;
    private float elapsedTime;
    /// <summary>
    /// Set by ReactToOtherSkill and cleared by GrowingAnimationFinished; while true, no flower runs
    /// its attack timer.
    /// </summary>
    private bool isGrowing;
    private bool isAttacking;
    private bool isVanishing;

    private Alchemist alchemist;

    /// <summary>
    /// Copies the caster's current values and marks the seed as a Plant reagent so other skills can
    /// react with it; BotanicMarvel calls it right after instantiating the seed.
    /// </summary>
    public void DefineParameters(float _seedDuration, 
                                 int firePetalAmount, int firePetalCycleAmount, float firePetalRange, float firePetalInterval, 
                                 int sunrayAmount, float sunrayDuration, float sunrayInterval, 
                                 int poisonBlobCycleAmount, float poisonBlobInterval, bool shouldSpawnGiantPoison,
                                 int _daisyAttackAmount, float _daisyAttackInterval, float _daisyRange)
    {
        reactionCollider.DefineSkillReagentType(ReactingSkillsType.Plant);

        seedDuration = _seedDuration;

        chanderosePetalAmount = firePetalAmount;
        chanderosePetalCycleAmount = firePetalCycleAmount;
        chanderosePetalRange = firePetalRange;
        chanderosePetalInterval = firePetalInterval;

        sunpanelFlowerRayAmount = sunrayAmount;
        sunpanelFlowerRayDuration = sunrayDuration;
        sunpanelFlowerRayInterval = sunrayInterval;

        rafflesiaBlobCycleAmount = poisonBlobCycleAmount;
        rafflesiaCycleInterval = poisonBlobInterval;
        rafflesiaShouldSpawnGiantBlob = shouldSpawnGiantPoison;

        daisyAttackAmount = _daisyAttackAmount;
        daisyAttackDelay = _daisyAttackInterval;
        daisyRange = _daisyRange;

        alchemist = StageManager.instance.player as Alchemist;

    }

    /// <summary>
    /// Timers only run after landing and stop entirely once vanishing; each flower type adds time
    /// only when not growing or attacking.
    /// </summary>
    private void Update()
    {
        if (isGoingToDestination || isVanishing)
            return;

        switch (currentType)
        {
            case FlowerType.None:
                elapsedTime += Time.deltaTime;

                // An unreacted seed disappears after seedDuration seconds on the ground.
                if (elapsedTime > seedDuration)
                {
                    elapsedTime = 0;
                    isVanishing = true;
                    animator.Play("SeedVanish");
                }

                break;

            case FlowerType.Fire:
                if (isGrowing || isAttacking)
                    return;

                elapsedTime += Time.deltaTime;

                if (elapsedTime > chanderosePetalInterval)
                {
                    elapsedTime = 0;
                    isAttacking = true;
                    animator.Play("FireFlowerAttack");

                    // Each attack spawns chanderosePetalAmount petals at once;
                    // FireFlowerAttackFinished then clears isAttacking so the next interval can
                    // start.
                    for (int i = 0; i < chanderosePetalAmount; i++)
                    {
                        SpawnFirePetal();
                    }
                }

                break;

            case FlowerType.Poison:
                if (isGrowing || isAttacking)
                    return;

                elapsedTime += Time.deltaTime;

                if (elapsedTime > rafflesiaCycleInterval)
                {
                    elapsedTime = 0;
                    isAttacking = true;
                    if (isOnLastRafflesiaCycle)
                        animator.Play("PoisonFlowerSuperAttack");
                    else
                        animator.Play("PoisonFlowerAttack");
                }

                break;
            case FlowerType.Electric:
                if (isGrowing || isAttacking)
                    return;

                elapsedTime += Time.deltaTime;

                if (elapsedTime > sunpanelFlowerRayInterval)
                {
                    elapsedTime = 0;
                    // isAttacking is not set here, so this animation is replayed every interval,
                    // and SunRayAttackFinished counts each finished ray.
                    animator.Play("ElectricFlowerAttack");
                }

                break;

            case FlowerType.Dark:
                if (isGrowing || isAttacking)
                    return;

                elapsedTime += Time.deltaTime;

                // When no enemy is in range, the dark flower waits another full delay before
                // trying again.
                if(elapsedTime > daisyAttackDelay)
                {
                    elapsedTime = 0;
                    isAttacking = true;
                    PerformDaisyAttack();
                }

                break;
        }
    }

    /// <summary>
    /// Grows the landing indicator in proportion to flight time, e.g. halfway through
    /// thrownDuration it is at half its final scale; on arrival it snaps to the destination.
    /// </summary>
    protected override void MoveProjectile()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;
            rigidBody.velocity = flyingSpeed;
            circleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);

            if (elapsedThrownTime >= thrownDuration)
            {
                circleArea.localScale = finalIndicatorScale;
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                transform.position = destination;

                // Only then the reaction should be available
                reactionCollision.enabled = true;
            }
        }
    }

    public Reagent GetSkillReagent()
    {
        return Reagent.None;
    }

    /// <summary>
    /// Returns true when the seed accepts the reaction; another Plant skill, or a second reaction,
    /// is refused.
    /// </summary>
    public bool ReactToOtherSkill(ReactingSkillsType skillType, bool isReactiveResidue)
    {
        // The base skill only reacts to one other skill
        if (alreadyReacted || skillType == ReactingSkillsType.Plant)
            return false;

        Alchemist alchemist = StageManager.instance.player as Alchemist;

        // First we stop it from moving, and reset any vfxs there might be
        isGoingToDestination = false;

        elapsedTime = 0;

        // All four branches grant the Eureka bonus and add a reagent, but only the fire, electric
        // and dark flowers preload elapsedTime.
        alreadyReacted = true;
        isGrowing = true;
        reactionCollision.enabled = false;
        destinationIndicator.gameObject.SetActive(false);

        // We now define the default damage for the skill
        switch (skillType)
        {
            case ReactingSkillsType.Fire:
                currentType = FlowerType.Fire;
                alchemist.ApplyEurekaBonus();
                alchemist.AddReagentToConcoct(Reagent.Sulfur);

                // Chandelaroses boost attack by 100%
                skillDamageCollider.SetAttributes(damage * 2, 0, critChance);

                // Preloading the timer to the interval makes the first petal burst fire on the
                // first frame after growth ends, instead of a full interval later.
                elapsedTime = chanderosePetalInterval;
                animator.Play("FireFlowerStart");

                break;

            case ReactingSkillsType.Poison:
                alchemist.ApplyEurekaBonus();
                alchemist.AddReagentToConcoct(Reagent.Mercury);
                // elapsedTime stays at 0 here, so the poison flower's first attack waits a full
                // rafflesiaCycleInterval after growing.
                currentType = FlowerType.Poison;

                

                animator.Play("PoisonFlowerStart");
                break;

            case ReactingSkillsType.Electric:
                alchemist.ApplyEurekaBonus();
                alchemist.AddReagentToConcoct(Reagent.Sulfur);
                currentType = FlowerType.Electric;

                elapsedTime = sunpanelFlowerRayInterval;
                animator.Play("ElectricFlowerStart");
                break;

            case ReactingSkillsType.Dark:
                alchemist.ApplyEurekaBonus();
                alchemist.AddReagentToConcoct(Reagent.Cinnabar);
                currentType = FlowerType.Dark;

                // The dark flower's attack deals triple damage
                daisyAttackCollider.SetAttributes(damage * 3, 0, critChance);
                // Preloaded like the fire and electric flowers, so the first dash toward an enemy
                // happens right after growth.
                elapsedTime = daisyAttackDelay;
                animator.Play("DarkFlowerStart");
                break;
        }

        return true;
    }

    /// <summary>
    /// Until this clears isGrowing, Update skips every flower timer.
    /// </summary>
    private void GrowingAnimationFinished()
    {
        isGrowing = false;
    }

    /// <summary>
    /// Spawns one fire burst at a random spot in a ring around the seed.
    /// </summary>
    private void SpawnFirePetal()
    {
        // Each attack we spawn an vfx on a random direction and distance
        float x = Random.Range(-1f, 1f);
        // x and y come from a square, so the angles are not evenly spread; the angle comes from
        // Atan2 with its arguments swapped, which still covers the full circle.
        float y = Random.Range(-1f, 1f);

        // This line calculates a random angle, IN DEGREES, for the petal
        float angle = Mathf.Atan2(x, y) * Mathf.Rad2Deg;

        // A random distance from the seed (at least half the range)
        float distance = Random.Range(chanderosePetalRange / 2, chanderosePetalRange);

        Vector3 destination = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * distance,
                                          transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * distance,
                                          0f);

        GameObject newSkillObj = Instantiate(chanderosePetalPrefab, destination, Quaternion.identity);
        BurstAttack newAreaOfDamage = newSkillObj.GetComponent<BurstAttack>();
        newAreaOfDamage.skillDamageCollider.skillID = skillID;
        // Petals deal 1.5 times the seed damage, rounded up, e.g. 7 becomes 11.
        newAreaOfDamage.DefineParameters(Mathf.CeilToInt(damage * 1.5f), 1f, critChance);
    }

    private void FireFlowerAttackFinished()
    {
        isAttacking = false;
        currentPetalCycles++;

        // With a cycle amount of 2, the flower stops after its second completed burst.
        if(currentPetalCycles >= chanderosePetalCycleAmount)
        {
            isVanishing = true;
            animator.Play("FireFlowerStop");
        }
    }

    /// <summary>
    /// Targets a random enemy in the circle and spawns a ray one unit behind it, so the ray sweeps
    /// through it; with no enemy nothing spawns and the direction does not flip.
    /// </summary>
    private void SpawnSunRay()
    {
        // The circle is centred 0.16 units above the seed's pivot and checks only the Enemy and
        // EnemyBoss layers.
        Collider2D[] overlappedEnemies = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), daisyRange, LayerMask.GetMask(new string[] { "Enemy", "EnemyBoss" }));
     
        if (overlappedEnemies.Length > 0)
        {
            int randomTarget = Random.Range(0, overlappedEnemies.Length);
   
            // We need to spawn our sunray behind it depending on the sunray direction
            Vector2 sunrayDestination = new Vector2();
            if (sunrayGoesRight)
                sunrayDestination = new Vector2(overlappedEnemies[randomTarget].transform.position.x - 1, overlappedEnemies[randomTarget].transform.position.y);
            else
            {
                sunrayDestination = new Vector2(overlappedEnemies[randomTarget].transform.position.x + 1, overlappedEnemies[randomTarget].transform.position.y);
            }

            GameObject newSkillObj = Instantiate(sunpanelFlowerRayPrefab, sunrayDestination, Quaternion.identity);
            MovingLaserAttack newAreaOfDamage = newSkillObj.GetComponent<MovingLaserAttack>();
            newAreaOfDamage.DefineParameters(damage, 1, critChance, sunpanelFlowerRayDuration);

            if (sunrayGoesRight)
                newAreaOfDamage.DefineMovingParameter(1, new Vector2(1, 0));
            else
                newAreaOfDamage.DefineMovingParameter(1, new Vector2(-1, 0));
            sunrayGoesRight = !sunrayGoesRight;

            newAreaOfDamage.skillDamageCollider.skillID = skillID;
        }
    }

    private void SunRayAttackFinished()
    {
        isAttacking = false;
        currentSunRaysSummoned++;

        // Counts finished animations rather than rays actually spawned, so rays skipped for lack
        // of targets still use up the amount.
        if(currentSunRaysSummoned >= sunpanelFlowerRayAmount)
        {
            isVanishing = true;
            animator.Play("ElectricFlowerStop");
        }
        else
        {
            animator.Play("ElectricFlowerIdle");
        }
    }

    /// <summary>
    /// Handles the end of each poison attack animation, including the final giant blob attack.
    /// </summary>
    private void PoisonFlowerAttackFinished()
    {

        // After the super attack the flower always stops, whatever the cycle counter says.
        if(isOnLastRafflesiaCycle)
        {
            isVanishing = true;
            animator.Play("PoisonFlowerStop");
            return;
        }

        currentRafflesiaCycle++;
        isAttacking = false;

        // With 2 cycles and a giant blob enabled, the second finish sets the last-cycle flag and
        // Update later plays the super attack; without the flag the flower stops there.
        if (currentRafflesiaCycle >= rafflesiaBlobCycleAmount)
        {
            if(rafflesiaShouldSpawnGiantBlob)
            {
                isOnLastRafflesiaCycle = true;
            }
            else
            {
                isVanishing = true;
                animator.Play("PoisonFlowerStop");
            }
        }
        else
        {
            // The attack is restarted from frame 0 right away, and isAttacking was already cleared
            // above.
            animator.Play("PoisonFlowerAttack", 0, 0);
        }
    }

    /// <summary>
    /// Fires eight blobs, one every 45 degrees.
    /// </summary>
    private void SpawnPoisonBlobs()
    {
        SpawnPoisonBlob(0, false);
        SpawnPoisonBlob(45, false);
        SpawnPoisonBlob(90, false);
        SpawnPoisonBlob(135, false);
        SpawnPoisonBlob(180, false);
        SpawnPoisonBlob(225, false);
        SpawnPoisonBlob(270, false);
        SpawnPoisonBlob(315, false);
    }

    private void SpawnPoisonBlob(float angle, bool isOppositeDirection)
    {
        GameObject newSkillObj = Instantiate(rafflesiaPoisonBlobPrefab, transform.position, Quaternion.identity);
        PlayerArchProjectile blob = newSkillObj.GetComponent<PlayerArchProjectile>();

        Vector3 destination;

        if(isOppositeDirection)
        {
            // Landing points lie on an ellipse, 1.2 units wide and 0.8 units tall, around the
            // seed.
            destination = new Vector3(transform.position.x - Mathf.Cos(angle * Mathf.Deg2Rad) * 1.2f,
                                          transform.position.y - Mathf.Sin(angle * Mathf.Deg2Rad) * 0.8f,
                                          0f);
        }

        else
        {
            destination = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * 1.2f,
                                          transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * 0.8f,
                                          0f);
        }

        blob.DefineProjectileParameters(damage, 1, critChance);
        blob.DefineProjectileDestination(destination);
        blob.skillDamageCollider.skillID = skillID;

    }

    /// <summary>
    /// Doubles the blob's scale and triples its damage; it lands on the flower itself.
    /// </summary>
    private void SpawnGiantPoisonBlob()
    {
        GameObject newSkillObj = Instantiate(rafflesiaPoisonBlobPrefab, transform.position, Quaternion.identity);
        PlayerArchProjectile blob = newSkillObj.GetComponent<PlayerArchProjectile>();

        // Bigger blob
        Vector3 destination = transform.position;
        blob.transform.localScale *= 2;

        blob.DefineProjectileParameters(damage * 3, 1, critChance);
        blob.DefineProjectileDestination(destination);
        blob.skillDamageCollider.skillID = skillID;
    }

    /// <summary>
    /// Teleports the flower onto a random enemy in range and restarts the attack animation;
    /// DaisyAttackFinish then counts the attack.
    /// </summary>
    private void PerformDaisyAttack()
    {
        Collider2D[] overlappedEnemies = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), daisyRange, LayerMask.GetMask(new string[] { "Enemy", "EnemyBoss" }));

        if (overlappedEnemies.Length > 0)
        {
            // We chose a random enemy so that it goes to it
            int randomTarget = Random.Range(0, overlappedEnemies.Length);
            transform.position = overlappedEnemies[randomTarget].transform.position;
            animator.Play("DarkFlowerAttack", 0, 0);
        }
        else
        {
            isAttacking = false;
        }
    }

    private void DaisyAttackFinish()
    {
        isAttacking = false;
        currentDaisyAttacksPerformed++;

        // Uses > rather than >=, so with an amount of 3 the seed is destroyed after its fourth
        // finished attack.
        if(currentDaisyAttacksPerformed > daisyAttackAmount)
        {
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// Active skill that drops a ChemistRefugeWall at the character and starts its cooldown straight
/// away.
/// </summary>
public class ChemistRefuge : CharacterSkill
{
    public GameObject skillPrefab;

    public float skillDuration;
    public float durationAfterPlayerLeft;

    public float damageIntervals;

    // Upgrade parameters
    private int size = 1;
    private bool shouldCausePuddles = false;

    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Makes the skill larger
            size = 2;
        }
        else if(currentLevel == 3)
        {
            // Increases the skill duration
            skillDuration += 3;
        }
        else if(currentLevel == 4)
        {
            // Decreases cooldown  
            skillCooldown -= skillCooldown * 0.3f;
            // All three cooldown fields are cut by 30% together, e.g. 10 seconds becomes 7.
            baseSkillCooldown -= baseSkillCooldown * 0.3f;
            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.3f;
        }
        else if(currentLevel == 5)
        {
            size = 3;
            skillDuration += 2;
            shouldCausePuddles = true;
        }
    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Instantiating the skills and defining their attributes
        GameObject newSkillGameObject = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        ChemistRefugeWall chemistRefugeWall = newSkillGameObject.GetComponent<ChemistRefugeWall>();

        chemistRefugeWall.DefineParameters(skillDamage, _critChance, damageIntervals, skillDuration, durationAfterPlayerLeft, size, shouldCausePuddles);

        // Every cast adds a Mercury reagent to the Alchemist's concoction.
        alchemist.AddReagentToConcoct(Reagent.Mercury);

        isInCooldown = true;
    }

}

/// <summary>
/// Lasts for duration seconds after opening; when puddles are enabled, it pulses its puddle
/// colliders on and off during that time.
/// </summary>
public class ChemistRefugeWall : MonoBehaviour
{
    public List<Collider2D> puddleColliders = new List<Collider2D>();
    public List<SkillDamageCollider> puddleDamageColliders = new List<SkillDamageCollider>();
    public Animator animator;

    private float duration;
    private float elapsedTime;
    /// <summary>
    /// When it ends, it plays one of two closing animations and disables every puddle collider.
    /// </summary>
    private bool isPlayerOutside;

    private bool canAttack;
    private bool finishedOpening;

    private bool isVanishing;

    private float currentDamageElapsedTime;
    private float damageIntervals;

    #region Upgrade atributes
    private bool shouldCausePuddles;
    private int size = 1;
    #endregion

    #region Skill attributes
    // Skill attributes
    private int puddleDamage;
    private float critChance;

    #endregion


    /// <summary>
    /// Must run before the opening animation ends, since it sets the animator's size and the damage
    /// of every puddle collider.
    /// </summary>
    public void DefineParameters(int damage, float _critChance, float _damageIntervals, float _duration, float _durationAfterPlayerLeft, int _size, bool _shouldCausePuddles)
    {
        puddleDamage = damage;
        critChance = _critChance;
        damageIntervals = _damageIntervals;
        duration = _duration;
        size = _size;
        shouldCausePuddles = _shouldCausePuddles;    
        
        animator.SetFloat("size", size);


        for(int i = 0;  i < puddleDamageColliders.Count; i++)
        {
            puddleDamageColliders[i].SetAttributes(puddleDamage, 0, critChance);
        }
    }
    private void Update()
    {
        // The duration timer starts only after StartAnimationEnded sets finishedOpening.
        if (isVanishing || !finishedOpening)
            return;

        elapsedTime += Time.deltaTime;

        if (elapsedTime > duration)
        {
            isVanishing = true;
            if(shouldCausePuddles)
            {
                animator.Play("AttackStop");
            }
            else
            {
                animator.Play("Stop");
            }

            // Disabling every collider stops puddle damage at once, even while the closing
            // animation plays.
            for(int i = 0; i < puddleColliders.Count; i++)
            {
                puddleColliders[i].enabled = false;
            }
            return;
        }

        // Until CanAttack runs, the colliders keep whatever enabled state they already had.
        if (canAttack)
        {
            currentDamageElapsedTime += Time.deltaTime;

            if (elapsedTime < duration)
            {
                if (currentDamageElapsedTime > damageIntervals)
                {
                    currentDamageElapsedTime = 0;

                    for(int i = 0; i < puddleColliders.Count; i++)
                    {
                        // Each interval flips every collider, e.g. with 0.5 seconds they switch
                        // roughly every half second, alternating between damaging and idle phases.
                        puddleColliders[i].enabled = !puddleColliders[i].enabled;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the duration timer and picks the attacking or plain idle animation depending on the
    /// puddle upgrade.
    /// </summary>
    public void StartAnimationEnded()
    {
        finishedOpening = true;

        if (shouldCausePuddles)
            animator.Play("AttackStart");
        else
            animator.Play("Idle");
    }

    /// <summary>
    /// Turns on the collider toggling in Update.
    /// </summary>
    public void CanAttack()
    {
        canAttack = true;
    }

   
}
