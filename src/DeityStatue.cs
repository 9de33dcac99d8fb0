/*
 * Runs one summoned angel statue that the player sculpts hit by hit until it completes, and then
 * attacks in one of two ways. The marble variant pulses an area damage collider for a set
 * duration. The other variant plays an attack and then summons extra holy pillars one at a time
 * around itself. DefineParameters must run right after the statue is created, because it sets the
 * completion target, the damage colliders and the area scale. StartMarbleAttack, AttackFinished
 * and VanishFinished are not called from this file, yet Update only starts the attack phase once
 * they have set isAttacking or hasInitialAttackFinished.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering.Universal;

public class DeityStatue : SculptorStatue
{
    /// <summary>
    /// The marble impact prefab replaces the inherited impactPrefab whenever isMarbleVersion is
    /// set.
    /// </summary>
    public GameObject holyPillarPrefab, marbleImpactPrefab;
    public Collider2D damageCollider;
    public SkillDamageCollider skillDamageCollider;
    /// <summary>
    /// Only the marble variant uses this collider. It can also extend marbleVersionDuration through
    /// IncreaseDuration when it kills an enemy.
    /// </summary>
    public MarbleAngelSkillDamageCollider marbleSkillDamageCollider;
    /// <summary>
    /// DefineParameters scales this indicator and the holy particle shape by the area multiplier.
    /// </summary>
    public Transform circleIndicator;
    public ParticleSystem holyParticle;
    public GameObject marbleExplosion, damageEffect;
    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Chooses between the two attack modes, the animator state names and the prefab used for
    /// impacts and explosions.
    /// </summary>
    public bool isMarbleVersion;
    /// <summary>
    /// Seconds spent in the marble attack so far. It is compared against marbleVersionDuration,
    /// which IncreaseDuration can raise while the attack runs.
    /// </summary>
    float elapsedTime;

    [SerializeField] float marbleVersionDuration;

    /// <summary>
    /// Time since the damage collider last flipped. It resets to zero on every flip.
    /// </summary>
    float currentDamageElapsedTime;
    float marbleVersionIntervals;

    /// <summary>
    /// Number of extra pillars spawned per attack round. Zero makes SummonHolyPillars go straight
    /// to Vanish.
    /// </summary>
    int amountOfExtraHolyPillars;
    float extraHolyPillarDelay, extraHolyPillarElapsedTime;
    /// <summary>
    /// Counts pillars spawned in the current round. It is set back to zero when the attack repeats.
    /// </summary>
    int holyPillarsSummoned;

    bool canRepeatAttack;
    float chanceToRepeatAttack;
    /// <summary>
    /// Limits the repeat to once per statue, however high chanceToRepeatAttack is.
    /// </summary>
    bool hasAlreadyRepeated;

    bool shouldGetExtraTime;
    float chanceToGetExtraTime;
    float extraTimeEarned;

    int skillDamage, skillID;
    float skillKnockback, critChance;

    DeityResemblance statueSkill;

    bool isAttacking, hasInitialAttackFinished;
    /// <summary>
    /// Damage as first defined, before any buffs. Buffs add or remove fixed fractions of this
    /// value, so they don't compound.
    /// </summary>
    int baseSkillDamage;

    /// <summary>
    /// Stops the looping attack sound when the object is disabled or destroyed, so it can't keep
    /// playing after the statue is gone.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    /// <summary>
    /// Sculpting overload that also carries status effects. Apart from those extra lists, its flow
    /// matches the overload below.
    /// </summary>
    public override void SculptStatue(int amount, int weaponDamage, float critChance, Vector3 eulerAngles, int impactLevel, float impactKnockback, bool isChainReactionSculpt, int skillID,
        float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier, List<StatusEffect> statusEffects, List<float> chancesToApplyStatus,
        List<StatusEffect> afterDamageStatusEffects, List<float> chancesToApplyStatusAfterDamage)
    {
        //Making sure a completed statue cannot be sculpted anymore
        if(isComplete == true)
        {
            return;
        }

        ResetFadeTimer();
        // Each hit adds amount. The total is clamped to sculptsNeededToComplete, so the stage
        // number passed to the animator never goes past the last stage.
        currentAmountOfSculpts += amount;
        
        if (currentAmountOfSculpts >= sculptsNeededToComplete)
        {
            currentAmountOfSculpts = sculptsNeededToComplete;
            isComplete = true;
            // CompleteStatue runs only on the hit that reaches the target, because isComplete
            // blocks every later call.
            CompleteStatue();
        }

        if (isMarbleVersion)
        {
            completionUI.UpdateIndicator(true, currentAmountOfSculpts);
            // Marble stages 1 and 2 share the plain state names. From stage 3 on, the " Marble"
            // suffix is added. For example, a total of 3 plays "Stage 3 Marble" and a total of 2
            // plays "Stage 2".
            if(currentAmountOfSculpts <= 2)
            {
                animator.Play("Stage " + currentAmountOfSculpts.ToString());
            }
            else
            {
                animator.Play("Stage " + currentAmountOfSculpts.ToString() + " Marble");
            }
        }
        else
        {
            completionUI.UpdateIndicator(false, currentAmountOfSculpts);
            animator.Play("Stage " + currentAmountOfSculpts.ToString());
        }

        SpawnImpact(weaponDamage, critChance, eulerAngles, impactLevel, impactKnockback, isChainReactionSculpt, skillID, _woodCritChanceBonus, _marbleCritChanceBonus,
            _sculptImpactBonusSizeMultiplier, statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);

        SpawnSculptHitEffect();
    }

    /// <summary>
    /// Simpler sculpting overload without status effects. It follows the same order: clamp and
    /// complete, then animate, then spawn the impact and the hit effect.
    /// </summary>
    public override void SculptStatue(int amount, int weaponDamage, float critChance, Vector3 eulerAngles, int impactLevel, float impactKnockback, bool isChainReactionSculpt, int skillID,
        float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier)
    {
        //Making sure a completed statue cannot be sculpted anymore
        if (isComplete == true)
        {
            return;
        }

        ResetFadeTimer();
        currentAmountOfSculpts += amount;

        if (currentAmountOfSculpts >= sculptsNeededToComplete)
        {
            currentAmountOfSculpts = sculptsNeededToComplete;
            isComplete = true;
            CompleteStatue();
        }

        if (isMarbleVersion)
        {
            completionUI.UpdateIndicator(true, currentAmountOfSculpts);
            if (currentAmountOfSculpts <= 2)
            {
                animator.Play("Stage " + currentAmountOfSculpts.ToString());
            }
            else
            {
                animator.Play("Stage " + currentAmountOfSculpts.ToString() + " Marble");
            }
        }
        else
        {
            completionUI.UpdateIndicator(false, currentAmountOfSculpts);
            animator.Play("Stage " + currentAmountOfSculpts.ToString());
        }

        SpawnImpact(weaponDamage, critChance, eulerAngles, impactLevel, impactKnockback, isChainReactionSculpt, skillID, _woodCritChanceBonus, _marbleCritChanceBonus,
            _sculptImpactBonusSizeMultiplier);

        SpawnSculptHitEffect();
    }

    /// <summary>
    /// Spawns the impact as a child of the statue. The prefab depends on the variant.
    /// </summary>
    protected override void SpawnImpact(int weaponDamage, float critChance, Vector3 eulerAngles, int impactLevel, float impactKnockback, bool isChainReactionSculpt, int skillID,
        float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier)
    {
        SculptImpact impact;

        if (isMarbleVersion)
        {
            impact = Instantiate(marbleImpactPrefab, transform).GetComponent<SculptImpact>();
        }
        else
        {
            impact = Instantiate(impactPrefab, transform).GetComponent<SculptImpact>();
        }

        impact.transform.eulerAngles = eulerAngles;
        // The sculpt count has already been incremented, so currentAmountOfSculpts - 1 is a
        // zero-based stage. The first hit passes 0 and the third passes 2.
        impact.DefineParameters(weaponDamage, critChance, impactLevel, impactKnockback, (currentAmountOfSculpts - 1),
            isChainReactionSculpt, skillID, _woodCritChanceBonus, _marbleCritChanceBonus, _sculptImpactBonusSizeMultiplier);
    }

    /// <summary>
    /// Sets up a newly spawned statue from the DeityResemblance skill. It has to run before any
    /// sculpting, because sculptsNeededToComplete and the collider attributes are only set here.
    /// </summary>
    public void DefineParameters(DeityResemblance _statueSkill, Vector3 direction, int _skillDamage, float _skillKnockback, float _critChance,
        int _sculptsNeededToComplete, bool _isMarbleVersion, float _marbleVersionDuration, float _marbleVersionIntervals, int _amountOfExtraHolyPillars, float _extraHolyPillarsDelay,
        float _areaMultiplier, bool _canRepeatAttack, float _chanceToRepeatAttack, bool _shouldGetExtraTime, float _chanceToGetExtraTime, float _extraTimeEarned, int _skillID)
    {
        statueSkill = _statueSkill;

        sculptsNeededToComplete = _sculptsNeededToComplete;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;

        isMarbleVersion = _isMarbleVersion;
        marbleVersionDuration = _marbleVersionDuration;
        marbleVersionIntervals = _marbleVersionIntervals;

        amountOfExtraHolyPillars = _amountOfExtraHolyPillars;
        extraHolyPillarDelay = _extraHolyPillarsDelay;

        // The area multiplier multiplies the current scale instead of replacing it. A multiplier
        // of 1.5 on a scale of 2 gives 3, and a second call would compound again.
        circleIndicator.localScale *= _areaMultiplier;

        ParticleSystem.ShapeModule particleArea = holyParticle.shape;
        particleArea.scale *= _areaMultiplier;

        // The base damage is taken before any buffs, so IncreaseStatueDamage and
        // DecreaseStatueDamage always scale from this starting value.
        baseSkillDamage = skillDamage;

        canRepeatAttack = _canRepeatAttack;
        chanceToRepeatAttack = _chanceToRepeatAttack;

        shouldGetExtraTime = _shouldGetExtraTime;
        chanceToGetExtraTime = _chanceToGetExtraTime;
        extraTimeEarned = _extraTimeEarned;

        skillID = _skillID;

        SculptorStageStatsManager sculptorStageStatsManager = StageStatsManager.instance as SculptorStageStatsManager;
        if (isMarbleVersion)
        {
            // A marble statue is flagged as a five-hit completion statue and as not wooden. That
            // flag set sits beside isMarbleVersion, which this class itself checks.
            isFiveHitCompletionStatue = true;    
            isWoodenStatue = false;
            completionUI.UpdateIndicator(true, 0);
            animator.SetFloat("isMarbleVersion", 1f);
            // The marble area collider gets the raw skill damage and no knockback. It also gets
            // this statue and the extra-time settings, so kills can lengthen the attack.
            marbleSkillDamageCollider.SetAttributes(skillDamage, 0f, critChance, damageEffect, true, this, shouldGetExtraTime, chanceToGetExtraTime);

            // Statues placed are counted with false for marble and true for the other variant.
            // CompleteStatue uses the same split for statues carved.
            sculptorStageStatsManager.IncreaseAmountOfStatuesPlaced(1, false);
        }
        else
        {
            completionUI.UpdateIndicator(false, 0);
            // The non-marble collider deals double skill damage, which matches the doubled damage
            // given to each extra holy pillar.
            skillDamageCollider.SetAttributes(skillDamage * 2, skillKnockback, critChance, damageEffect, true);
            
            sculptorStageStatsManager.IncreaseAmountOfStatuesPlaced(1, true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing attacks until the statue is complete. Until then, only the fade timer runs.
        if (isComplete == true)
        {
            if (isMarbleVersion)
            {
                if (isAttacking)
                {
                    elapsedTime += Time.deltaTime;

                    // Example: with a duration of 5 and intervals of 0.5, the collider flips about
                    // every half second, roughly ten times, before Vanish is played.
                    if (elapsedTime < marbleVersionDuration)
                    {
                        currentDamageElapsedTime += Time.deltaTime;

                        if (currentDamageElapsedTime > marbleVersionIntervals)
                        {
                            currentDamageElapsedTime = 0f;
                            // Flipping instead of always enabling leaves the collider off for one
                            // interval and on for the next. Each re-enable lets the trigger
                            // register enemies still inside the area again, giving periodic hits.
                            damageCollider.enabled = !damageCollider.enabled;
                        }
                    }
                    else
                    {
                        soundEffectsManager.StopLoopSound();
                        animator.Play("Vanish");
                    }
                }
            }
            else
            {
                // The pillar phase starts only after AttackFinished sets this flag. Clearing the
                // flag again pauses Update's calls into SummonHolyPillars.
                if(hasInitialAttackFinished)
                {
                    SummonHolyPillars();
                }
            }
            
        }
        else
        {
            ProcessFadeTimer();
        }
    }

    /// <summary>
    /// Runs every frame after the initial attack. It spawns one pillar per elapsed delay until the
    /// round's count is reached, waits one more delay, and then either repeats the attack once or
    /// plays Vanish.
    /// </summary>
    protected void SummonHolyPillars()
    {
        if (amountOfExtraHolyPillars > 0)
        {
            if (holyPillarsSummoned < amountOfExtraHolyPillars)
            {
                extraHolyPillarElapsedTime += Time.deltaTime;

                // Example: with 3 pillars and a delay of 0.5, pillars appear about 0.5, 1.0 and
                // 1.5 seconds after the attack finishes. The repeat-or-vanish decision comes near
                // 2.0 seconds.
                if (extraHolyPillarElapsedTime > extraHolyPillarDelay)
                {
                    Vector2 randomPosition;
                    // The offset is a random point within a radius of 2 units around the statue,
                    // placed in the XY plane.
                    randomPosition = Random.insideUnitCircle * 2f;

                    HolyPillar holyPillarObject = Instantiate(holyPillarPrefab, (Vector3)randomPosition + transform.position, Quaternion.identity).GetComponent<HolyPillar>();
                    // Pillars read skillDamage when they spawn. A buff applied mid-round therefore
                    // affects only the pillars that come after it.
                    holyPillarObject.DefineParameters((skillDamage * 2), skillKnockback, critChance, damageEffect);
                    holyPillarObject.skillDamageCollider.skillID = skillID;

                    holyPillarsSummoned++;
                    extraHolyPillarElapsedTime = 0f;
                }
            }
            else
            {
                extraHolyPillarElapsedTime += Time.deltaTime;

                if (extraHolyPillarElapsedTime > extraHolyPillarDelay)
                {
                    if (canRepeatAttack && !hasAlreadyRepeated)
                    {
                        // A random value in [0, 1] is compared against chanceToRepeatAttack. A
                        // chance of 0.3 repeats about three times in ten, and a chance of 0 never
                        // repeats.
                        if (Random.Range(0f, 1f) < chanceToRepeatAttack)
                        {
                            hasInitialAttackFinished = false;
                            // The attack is restarted from its first frame, and the pillar counter
                            // is zeroed, so a full second round of pillars follows the next
                            // AttackFinished.
                            animator.Play("Attack", 0, 0f);
                            hasAlreadyRepeated = true;
                            holyPillarsSummoned = 0;
                        }
                        else
                        {
                            hasInitialAttackFinished = false;
                            animator.Play("Vanish");
                        }
                    }
                    else
                    {
                        hasInitialAttackFinished = false;
                        animator.Play("Vanish");
                    }
                }                
            }
        }
        else
        {
            // With no extra pillars configured, the statue goes straight to Vanish once the
            // initial attack ends.
            animator.Play("Vanish");
        }
    }

    /// <summary>
    /// Starts the marble attack phase. Setting isAttacking is what makes Update begin timing the
    /// duration and flipping the collider.
    /// </summary>
    protected void StartMarbleAttack()
    {
        isAttacking = true;
        damageCollider.enabled = true;
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chiselo/Angel_Holy_Area");
    }

    /// <summary>
    /// After the base handling, one use is returned to the owning skill, and then the statue object
    /// is removed.
    /// </summary>
    protected override void VanishFinished()
    {
        base.VanishFinished();

        statueSkill.DecreaseAmountOfSummonedStatues();
        Destroy(gameObject);
    }

    /// <summary>
    /// An explosion spawns only if the player is a Sculptor who has learned volatile statues. It
    /// deals four times the player's weapon damage, with knockback 3 and no crit chance. The marble
    /// variant uses its own explosion prefab.
    /// </summary>
    protected override void SpawnStatueExplosion()
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Sculptor)
        {
            Sculptor sculptor = StageManager.instance.player as Sculptor;

            if (sculptor.volatileStatuesLearned)
            {
                if (isMarbleVersion)
                {
                    GameObject statueExplosion = Instantiate(marbleExplosion, transform.position, Quaternion.identity);
                    statueExplosion.GetComponent<SkillDamageCollider>().SetAttributes(
                        sculptor.GetPlayerWeaponDamage(false) * 4, 3f, 0f, explosionHitEffect, true);
                }
                else
                {          
                    GameObject statueExplosion = Instantiate(statueExplosionPrefab, transform.position, Quaternion.identity);
                    statueExplosion.GetComponent<SkillDamageCollider>().SetAttributes(
                        sculptor.GetPlayerWeaponDamage(false) * 4, 3f, 0f, explosionHitEffect, true);
                }
            }
        }
    }

    /// <summary>
    /// Records the completed statue in the sculptor stage stats, split by variant, and plays the
    /// angel spawn sound.
    /// </summary>
    protected override void CompleteStatue()
    {
        SculptorStageStatsManager sculptorStageStatsManager = StageStatsManager.instance as SculptorStageStatsManager;

        if (isMarbleVersion)
        {
            sculptorStageStatsManager.IncreaseAmountOfStatuesCarved(1, false);
        }
        else
        {
            sculptorStageStatsManager.IncreaseAmountOfStatuesCarved(1, true);
        }

        soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Angel_Spawn");
    }

    protected void AttackFinished()
    {
        hasInitialAttackFinished = true;
    }

    public override void IncreaseStatueDamage(float damageMultiplier)
    {
        base.IncreaseStatueDamage(damageMultiplier);

        // Each call adds RoundToInt(baseSkillDamage * multiplier). With a base of 10 and a
        // multiplier of 0.3, 3 is added, and DecreaseStatueDamage with the same multiplier removes
        // exactly 3 again.
        skillDamage += Mathf.RoundToInt(baseSkillDamage * damageMultiplier);

        // Only the marble collider is refreshed here. The non-marble variant passes the new
        // skillDamage on to the pillars it spawns later.
        if (isMarbleVersion)
        {
            marbleSkillDamageCollider.SetAttributes(skillDamage, 0f, critChance, damageEffect, true);
        }
    }

    public override void DecreaseStatueDamage(float damageMultiplier)
    {
        base.DecreaseStatueDamage(damageMultiplier);

        skillDamage -= Mathf.RoundToInt(baseSkillDamage * damageMultiplier);

        if (isMarbleVersion)
        {
            marbleSkillDamageCollider.SetAttributes(skillDamage, 0f, critChance, damageEffect, true);
        }
    }

    /// <summary>
    /// Adds extraTimeEarned only while the duration is under 50. The cap is checked before adding,
    /// so a duration of 48 with 5 extra becomes 53, and no further extensions are made.
    /// </summary>
    public void IncreaseDuration()
    {
        if(marbleVersionDuration < 50)
        {
            marbleVersionDuration += extraTimeEarned;
        }
    }
}
