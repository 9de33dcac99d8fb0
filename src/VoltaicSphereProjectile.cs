/*
 * Electric sphere that moves along its right axis, damages what it touches, and may stun, throw
 * periodic half-damage discharges and call a lightning bolt when it vanishes. It reacts once to a
 * non-electric skill, consuming itself and, for a reactive residue, spawning a lightning rod,
 * poison rain or evil-eye turret and granting the alchemist's Eureka bonus. Vials can also enlarge
 * it and raise its damage up to their caps, and electric threads attached to it are destroyed when
 * it vanishes or reacts.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoltaicSphereProjectile : PlayerProjectile, IReactiveSkill, IReactToVialSkill
{
    public SkillReactionCollider reactionCollider;
    public StunDebuff stunDebuff;

    public GameObject electricDischargePrefab;
    public GameObject lightningBoltPrefab;
    public GameObject poisonRainPrefab;
    public GameObject lightningRodPrefab;
    public GameObject evilEyePrefab;
    public Rigidbody2D rigidBody;

    public SoundEffectsManager soundEffectsManager;

    private int skillDamage;
    private int skillID;
    private float stunChance;

    private float critChance;

    private bool shouldCauseElectricDischarges = false;
    private bool shouldCallLightningBolt = false;

    private float timeBetweenDischarges;

    private float dischargeElapsedTime = 0f;

    private bool isVanishing = false;

    private float currentVialDamageIncrease = 0f;
    private float currentVialSizeIncrease = 0f;

    public List<LaserShotAttack> electricThreads = new List<LaserShotAttack>();

    private bool alreadyReacted = false;

    /// <summary>
    /// Stops the looping sound however the sphere is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(int damage, float _critChance, bool _shouldCauseElectricDischarges, bool _shouldCallLightningBolt,
        float _timeBetweenDischarges, float _stunChance, int _skillID)
    {
        // Declares this sphere's reaction type as electric.
        reactionCollider.DefineSkillReagentType(ReactingSkillsType.Electric);

        skillDamage = damage;
        skillID = _skillID;

        critChance = _critChance;

        stunChance = _stunChance;
        shouldCauseElectricDischarges = _shouldCauseElectricDischarges;
        shouldCallLightningBolt = _shouldCallLightningBolt;
        timeBetweenDischarges = _timeBetweenDischarges;

        skillDamageCollider.SetAttributes(skillDamage, 0f, critChance, true);
        if (stunChance > 0f)
        {
            // Replaces the assigned debuff with a copy owned by this sphere; the discharges reuse
            // that same copy.
            stunDebuff = Instantiate(stunDebuff);
            skillDamageCollider.SetStatusEffect(stunDebuff, stunChance);
        }

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Viala/Voltaic_Sphere");
    }

    private void Update()
    {
        if (isVanishing) return;

        // elapsedTime and timeToDisappear belong to the base projectile; discharges tick on their
        // own timer.
        elapsedTime += Time.deltaTime;

        if (shouldCauseElectricDischarges)
        {
            dischargeElapsedTime += Time.deltaTime;
            if(dischargeElapsedTime > timeBetweenDischarges)
            {
                dischargeElapsedTime = 0f;
                SpawnElectricDischarge();
            }
        }

        // Once the lifetime is over, the sphere stops, silences its loop, destroys any live
        // threads and plays its Vanish animation.
        if (elapsedTime > timeToDisappear)
        {
            rigidBody.velocity = Vector2.zero;
            soundEffectsManager.StopLoopSound();
            for (int i = 0; i < electricThreads.Count; i++)
            {
                if (electricThreads[i] != null) Destroy(electricThreads[i].gameObject);
            }
            animator.Play("Vanish");
        }
    }

    private void FixedUpdate()
    {
        if (!isVanishing)
        {
            transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
        }
    }

    public void VanishFinished()
    {
        // The lightning bolt spawns only after the vanish completes, at the sphere's final
        // position.
        if (shouldCallLightningBolt) SpawnLightningBolt();
        Destroy(this.gameObject);
    }

    protected void SpawnElectricDischarge()
    {
        ElectricImpact skill = Instantiate(electricDischargePrefab, transform.position, Quaternion.identity).GetComponent<ElectricImpact>();
        // Discharges deal half the sphere's damage rounded up, e.g. 15 becomes 8.
        skill.skillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 0.5f), 0f, critChance, true);
        if (stunChance > 0f)
        {
            skill.skillDamageCollider.SetStatusEffect(stunDebuff, stunChance);
        }

        skill.skillDamageCollider.skillID = skillID;
    }

    protected void SpawnLightningBolt()
    {
        bool shouldStun = false;
        Vector3 skillPosition = transform.position;

        // The bolt is placed at the sphere's position.
        WeaverLightningBolt lightning = Instantiate(lightningBoltPrefab, skillPosition, Quaternion.identity).GetComponent<WeaverLightningBolt>();
        // The bolt stuns only when the sphere has a positive stun chance.
        if (stunChance > 0f)
        {
            shouldStun = true;
        }
        lightning.DefineParameters(skillDamage, critChance, true, shouldStun, stunChance);
        lightning.skillDamageCollider.skillID = skillID;
    }

    public Reagent GetSkillReagent()
    {
        return Reagent.Sulfur;
    }

    public bool ReactToOtherSkill(ReactingSkillsType skillType, bool isReactiveResidue)
    {
        // Reacts at most once and never with another electric skill; both cases return false.
        if (alreadyReacted || skillType == ReactingSkillsType.Electric) return false;
        Alchemist alchemist = StageManager.instance.player as Alchemist;

        alreadyReacted = true;
        // Threads and sound are cleared before the switch because every listed case destroys the
        // sphere.
        for (int i = 0; i < electricThreads.Count; i++)
        {
            if (electricThreads[i] != null) Destroy(electricThreads[i].gameObject);
        }
        soundEffectsManager.StopLoopSound();
        // A type not handled here still counts as a reaction and returns true, but leaves the
        // sphere in place.
        switch (skillType)
        {
            case ReactingSkillsType.Fire:
                if(isReactiveResidue)
                {
                    // Fire with a reactive residue leaves a lightning rod built from the sphere's
                    // damage and crit chance.
                    Instantiate(lightningRodPrefab, transform.position, Quaternion.identity).GetComponent<LightningRodReaction>()
                        .DefineParameters(skillDamage, 0.5f, critChance, 20f, 1f, 1f);
                    alchemist.ApplyEurekaBonus();
                }
                Destroy(this.gameObject);
                break;
            case ReactingSkillsType.Poison:
                if (isReactiveResidue)
                {
                    alchemist.ApplyEurekaBonus();
                    DamageOverTimeAttack rain = Instantiate(poisonRainPrefab, transform.position, Quaternion.identity).GetComponent<DamageOverTimeAttack>();
                    // The rain deals half damage by integer division, so 15 gives 7, while its
                    // burst spawner uses triple damage.
                    rain.DefineParameters(skillDamage / 2, 0f, critChance, 10f, 1f, 1f);
                    rain.GetComponent<PlayerBurstAttackSpawner>().DefineParameters(skillDamage * 3, 1f, critChance, 0.5f, 10, true, rain.transform);
                }
                Destroy(this.gameObject);
                break;
            // Plant only consumes the sphere, with no spawn and no Eureka bonus.
            case ReactingSkillsType.Plant:
                Destroy(this.gameObject);
                break;
            case ReactingSkillsType.Dark:
                if (isReactiveResidue)
                {
                    alchemist.ApplyEurekaBonus();
                    Instantiate(evilEyePrefab, transform.position, Quaternion.identity).GetComponent<EvilEyeTurret>()
                        .DefineParameters(skillDamage, critChance, 5, 0.5f, 2.5f, 10);
                }
                Destroy(this.gameObject);
                break;
        }

        return true;
    }

    public void IncreaseSkillSize(float sizeMultiplier, float maxSizeIncrease)
    {
        // The cap is checked before growing, so the last boost may pass it: with 0.2 already
        // applied, a 0.3 cap and a 0.2 boost, the total becomes 0.4.
        if (currentVialSizeIncrease >= maxSizeIncrease) return;
        // Scale grows by its own fraction, so a 0.1 boost turns 1.0 into 1.1, and later boosts
        // compound on that.
        this.transform.localScale = this.transform.localScale + (this.transform.localScale * sizeMultiplier);
        currentVialSizeIncrease += sizeMultiplier;
    }

    public void IncreaseSkillDamage(float damageMultiplier, float maxDamageIncrease)
    {
        if (currentVialDamageIncrease >= maxDamageIncrease) return;
        // Damage rises by its rounded-up fraction, e.g. 10 with 0.15 becomes 12.
        skillDamageCollider.UpdateDamage(skillDamageCollider.damage + Mathf.CeilToInt(skillDamageCollider.damage * damageMultiplier));
        currentVialDamageIncrease += damageMultiplier;
    }

    public void AddElectricThread(LaserShotAttack thread)
    {
        electricThreads.Add(thread);
    }
}
