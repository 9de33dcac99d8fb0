/*
 * A poison cloud left by a miasma flask that deals damage over time through inherited behavior and
 * reacts once with other reactive skills. DefineMiasmaParameters tags it as poison, attaches its
 * own poison debuff, and adds a defense break debuff when that strength is positive. Fire contact
 * removes the cloud, exploding only when the residue flag is set. Electric contact turns it into a
 * poison rain with a burst spawner, dark contact releases poison snakes, and plant contact just
 * removes it. Vial upgrades grow its scale and collider damage up to caps.
 */
using UnityEngine;
using FMODUnity;

public class NoxiusMiasmaCloud : DamageOverTimeAttack, IReactiveSkill, IReactToVialSkill
{    
    public SkillReactionCollider reactionCollider;
    public BurnDebuff burnDebuff;
    public PoisonDebuff poisonDebuff;
    public DefenseBreakDebuff defenseBreakDebuff;
    
    public GameObject poisonSnakeSpawnerPrefab;
    public GameObject poisonRainPrefab;
    public GameObject reactiveExplosionPrefab;

    private float currentVialDamageIncrease;
    private float currentVialSizeIncrease;
    private bool alreadyReacted;
    private bool shouldCauseDefBreak;

    

    public void DefineMiasmaParameters(float poisonStrength, float defenseBreakStrength)
    {
        this.reactionCollider.DefineSkillReagentType(ReactingSkillsType.Poison);

        // Copies the debuff before changing it so each cloud keeps its own strength. A skill
        // strength of 0.1 becomes healthPercentageDamage 0.1 with a 1 s interval.
        this.poisonDebuff = Instantiate(this.poisonDebuff);
        this.poisonDebuff.healthPercentageDamage = poisonStrength;
        this.poisonDebuff.damageInterval = 1f;

        if(defenseBreakStrength > 0)
        {
            this.shouldCauseDefBreak = true;
            this.defenseBreakDebuff = Instantiate(this.defenseBreakDebuff);
            this.defenseBreakDebuff.effectStrength = defenseBreakStrength;

            skillDamageCollider.SetStatusEffect(this.defenseBreakDebuff, 1, true);
        }

        this.skillDamageCollider.SetStatusEffect(poisonDebuff, 1);
    }

    public void IncreaseSkillSize(float sizeMultiplier, float maxSizeIncrease)
    {
        if (currentVialSizeIncrease >= maxSizeIncrease)
            return;

        // Growth compounds on the current scale, and because the cap is checked before adding, the
        // last accepted call can push the sum past it. With a 0.5 cap and 0.3 steps, two calls
        // apply.
        transform.localScale = transform.localScale + (transform.localScale * sizeMultiplier);

        currentVialSizeIncrease += sizeMultiplier;
    }

    public void IncreaseSkillDamage(float damageMultiplier, float maxDamageIncrease)
    {
        if (currentVialDamageIncrease >= maxDamageIncrease)
            return;

        // Rounds up; the multiplier is added so increases apply until their sum reaches the cap.
        skillDamageCollider.UpdateDamage(skillDamageCollider.damage + Mathf.CeilToInt(skillDamageCollider.damage * damageMultiplier));

        currentVialDamageIncrease += damageMultiplier;
    }

    public Reagent GetSkillReagent()
    {
        return Reagent.Mercury;
    }

    public bool ReactToOtherSkill(ReactingSkillsType skillType, bool isReactiveResidue)
    {
        // Returns false with no effect after an earlier reaction or when poison meets poison. Any
        // other type is consumed and returns true, including types with no case, which leave the
        // cloud in place.
        if (alreadyReacted || skillType == ReactingSkillsType.Poison)
            return false;

        Alchemist alchemist = StageManager.instance.player as Alchemist;

        alreadyReacted = true;
        switch (skillType)
        {
            case ReactingSkillsType.Fire:
                // Without the reactive residue flag, fire just removes the cloud with no explosion
                // and no Eureka bonus.
                if (isReactiveResidue)
                {
                    this.burnDebuff = Instantiate(this.burnDebuff);
                    // Burn damage is fixed at 50 in this copy, and the blast deals five times the
                    // cloud's damage field, so 8 becomes 40.
                    this.burnDebuff.damage = 50;
                    BurstAttack burstAttack = Instantiate(reactiveExplosionPrefab, transform.position, Quaternion.identity).GetComponent<BurstAttack>();
                    burstAttack.DefineParameters(damage * 5, 0, critChance);
                    burstAttack.skillDamageCollider.SetStatusEffect(this.burnDebuff, 1);

                    this.poisonDebuff = Instantiate(this.poisonDebuff);
                    this.poisonDebuff.healthPercentageDamage = 0.1f;
                    this.poisonDebuff.damageInterval = 1f;

                    burstAttack.skillDamageCollider.SetStatusEffect(poisonDebuff, 1);
                    alchemist.ApplyEurekaBonus();
                }
                Destroy(gameObject);
                break;

            case ReactingSkillsType.Electric:
                alchemist.ApplyEurekaBonus();
                DamageOverTimeAttack poisonRain = Instantiate(poisonRainPrefab, transform.position, Quaternion.identity).GetComponent<DamageOverTimeAttack>();
                // The rain gets half the damage with integer division, so 7 gives 3, for 10 s with
                // area 1 and a 1 s interval. Its burst spawner is set up with three times the
                // damage.
                poisonRain.DefineParameters(damage / 2, 0, critChance, 10, 1f, 1f);
                PlayerBurstAttackSpawner playerBurstSpawner = poisonRain.GetComponent<PlayerBurstAttackSpawner>();
                playerBurstSpawner.DefineParameters(damage * 3, 1f, critChance, 0.5f, 10, true, poisonRain.transform);
                Destroy(gameObject);
                break;

            case ReactingSkillsType.Plant:
                Destroy(gameObject);
                break;

            case ReactingSkillsType.Dark:
                alchemist.ApplyEurekaBonus();
                // The spawner stores double the cloud's damage, and each snake it releases uses
                // that value.
                Instantiate(poisonSnakeSpawnerPrefab, transform.position, Quaternion.identity).GetComponent<PoisonSnakeSpawner>().DefineParameters(damage*2, critChance);
                Destroy(gameObject);
                break;
        }

        return true;        
    }
}
