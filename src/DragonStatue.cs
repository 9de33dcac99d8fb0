/*
 * Runs a summoned dragon statue that is sculpted to completion and then breathes through one, two
 * or four heads for a fixed time before vanishing. DefineParameters sets the head count, the
 * damage on each head's collider and, at max level, status effects. AttackStart begins the breath.
 * Update then pulses the enabled colliders every 0.2 seconds until skillDuration runs out, and
 * VanishFinished hands a use back to the DragonMaw skill.
 */
using UnityEngine;

public class DragonStatue : SculptorStatue
{
    public Collider2D fireDamageCollider, iceDamageCollider, igniteDamageCollider, poisonDamageCollider;
    public SkillDamageCollider fireSkillDamageCollider, iceSkillDamageCollider, igniteSkillDamageCollider, poisonSkillDamageCollider;
    public ParticleSystem fireParticle, iceParticle, igniteParticle, poisonParticle;
    public BurnDebuff burnDebuff;
    public FreezeDebuff freezeDebuff;
    public PoisonDebuff poisonDebuff;
    public IgniteDebuff igniteDebuff;
    public GameObject damageEffect;
    public SoundEffectsManager soundEffectsManager;
    /// <summary>
    /// Seconds between collider flips. Each head is alternately on and off for 0.2 seconds.
    /// </summary>
    float damageIntervalsDelay = 0.2f;

    float elapsedTime, skillDuration, currentDamageElapsedTime;

    int skillDamage;
    float skillKnockback, critChance;
    int baseSkillDamage, amountOfDragonHeads;

    DragonMaw statueSkill;
    bool isAttacking;

    /// <summary>
    /// Stops the breath loop sound when the object is disabled or destroyed.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Update()
    {
        if (isAttacking)
        {
            elapsedTime += Time.deltaTime;
            currentDamageElapsedTime += Time.deltaTime;

            // Example: with a duration of 4, the colliders flip about 20 times before the statue
            // vanishes.
            if (elapsedTime < skillDuration)
            {
                if (currentDamageElapsedTime > damageIntervalsDelay)
                {
                    currentDamageElapsedTime = 0f;
                    // The fire collider's state decides the new state for every head. All heads in
                    // use therefore switch on and off together.
                    ToggleDamageColliders(!fireDamageCollider.enabled);
                }
            }
            else
            {
                // Clearing isAttacking means Vanish is requested once. Because isComplete is true
                // by then, the fade timer does not restart either.
                isAttacking = false;
                soundEffectsManager.StopLoopSound();
                animator.Play("Vanish");
            }
        }
        else if (!isComplete)
        {
            // The fade timer runs only for a statue that isn't finished and isn't attacking.
            ProcessFadeTimer();
        }
    }

    public void DefineParameters(DragonMaw _statueSkill, int _skillDamage, float _skillKnockback, float _critChance,
        int _sculptsNeededToComplete, int _amountOfDragonHeads, bool _isMaxLevel, float _skillDuration)
    {
        statueSkill = _statueSkill;

        sculptsNeededToComplete = _sculptsNeededToComplete;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDuration = _skillDuration;

        amountOfDragonHeads = _amountOfDragonHeads;

        baseSkillDamage = skillDamage;

        completionUI.UpdateIndicator(false, 0);

        // The animator gets the head count as a float. Only the values 1, 2 and 4 have matching
        // collider branches below.
        animator.SetFloat("dragonHeadCount", amountOfDragonHeads);

        fireSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        // One head uses fire only. Two heads add ice. Four heads add ignite and poison. Any other
        // count behaves like one head.
        if(amountOfDragonHeads == 2)
        {
            iceSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }
        else if(amountOfDragonHeads == 4)
        {
            iceSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            igniteSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            poisonSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }

        if (_isMaxLevel)
        {
            // At max level, each head's collider receives a debuff with a 0.35 chance.
            fireSkillDamageCollider.SetStatusEffect(burnDebuff, 0.35f, false);
            iceSkillDamageCollider.SetStatusEffect(freezeDebuff, 0.35f, false);
            igniteSkillDamageCollider.SetStatusEffect(poisonDebuff, 0.35f, false);
            poisonSkillDamageCollider.SetStatusEffect(igniteDebuff, 0.35f, false);
        }

        (StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfStatuesPlaced(1, true);
    }

    /// <summary>
    /// Switches the colliders for the heads in use. With one head, only fire is switched.
    /// </summary>
    protected void ToggleDamageColliders(bool isActive)
    {
        fireDamageCollider.enabled = isActive;

        if (amountOfDragonHeads == 2)
        {
            iceDamageCollider.enabled = isActive;
        }
        else if (amountOfDragonHeads == 4)
        {
            iceDamageCollider.enabled = isActive;
            igniteDamageCollider.enabled = isActive;
            poisonDamageCollider.enabled = isActive;
        }
    }

    /// <summary>
    /// Starts the breath phase. Setting isAttacking makes Update start timing, and all active heads
    /// are switched on at once.
    /// </summary>
    public void AttackStart()
    {
        isAttacking = true;

        ToggleDamageColliders(true);

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chiselo/Dragon_Breath");
    }

    /// <summary>
    /// Returns one use to the DragonMaw skill before removing the statue.
    /// </summary>
    protected override void VanishFinished()
    {
        base.VanishFinished();

        statueSkill.DecreaseAmountOfSummonedStatues();
        Destroy(gameObject);
    }

    protected override void CompleteStatue()
    {
        base.CompleteStatue();

        soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Dragon_Roar");
    }

    public override void IncreaseStatueDamage(float damageMultiplier)
    {
        base.IncreaseStatueDamage(damageMultiplier);

        // Buffs add a fixed rounded share of the starting damage, and every active head's collider
        // is then refreshed. Base 20 with a multiplier of 0.25 adds 5, and the matching decrease
        // removes 5.
        skillDamage += Mathf.RoundToInt(baseSkillDamage * damageMultiplier);

        fireSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        if (amountOfDragonHeads == 2)
        {
            iceSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }
        else if (amountOfDragonHeads == 4)
        {
            iceSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            igniteSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            poisonSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }
    }

    public override void DecreaseStatueDamage(float damageMultiplier)
    {
        base.DecreaseStatueDamage(damageMultiplier);

        skillDamage -= Mathf.RoundToInt(baseSkillDamage * damageMultiplier);

        fireSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        if (amountOfDragonHeads == 2)
        {
            iceSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }
        else if (amountOfDragonHeads == 4)
        {
            iceSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            igniteSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            poisonSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }
    }

}
