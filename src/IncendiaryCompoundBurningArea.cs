/*
 * Runs a burning ground area left by an incendiary flask, damaging repeatedly and sometimes
 * launching fireballs until its duration ends. Each frame it toggles its damage collider every
 * damageIntervals and, if a fireball rate is set, fires fireballs in random directions. When time
 * is up it stops the loop sound, then either plays a Stop animation with damage off or destroys
 * itself. DefineFireParameters runs after the inherited DefineParameters to tag the area as fire,
 * attach its own burn debuff and set the fireball rate. ReactToOtherSkill turns the area into a
 * combined effect at most once, and vial upgrades grow its scale and collider damage up to caps.
 */
using UnityEngine;
using FMODUnity;


public class IncendiaryCompoundBurningArea : DamageOverTimeAttack, IReactiveSkill, IReactToVialSkill
{
    public SkillReactionCollider reactionCollider;

    public GameObject fireballProjectile;
    public BurnDebuff burnDebuff;

    public PoisonDebuff poisonDebuff;     //For poison reaction
    public GameObject reactiveExplosionPrefab;
    public GameObject evilSpiritPrefab;
    public GameObject lightningRodPrefab;

    public float fireExtraTime;

    /// <summary>
    /// Zero or less turns fireballs off, because Update only advances fireProjectilesElapsedTime
    /// when this is positive.
    /// </summary>
    private float timeBetweenFireProjectiles;
    private float fireProjectilesElapsedTime;

    private float currentVialDamageIncrease;
    private float currentVialSizeIncrease;
    /// <summary>
    /// Set on the first accepted reaction so later contacts in the same frame are ignored, since
    /// Destroy only removes the object at the end of the frame.
    /// </summary>
    private bool alreadyReacted;
    

    private void Update()
    {
        this.elapsedTime += Time.deltaTime;

        currentDamageElapsedTime += Time.deltaTime;
        if (elapsedTime < duration)
        {
            // Flipping the collider each time damageIntervals passes alternates on and off phases.
            // For example, with 0.5 it is on for about 0.5 s and then off for 0.5 s, and each
            // re-enable lets overlapping targets register a new contact.
            if (currentDamageElapsedTime > damageIntervals)
            {
                currentDamageElapsedTime = 0;
                damageCollider.enabled = !damageCollider.enabled;
            }

            if(timeBetweenFireProjectiles > 0)
            {
                // The fireball timer only runs while the area is still within its duration.
                fireProjectilesElapsedTime += Time.deltaTime;
                if(fireProjectilesElapsedTime > timeBetweenFireProjectiles)
                {
                    fireProjectilesElapsedTime = 0;
                    SpawnFireballProjectile();
                }
            }
        }
        else
        {
            // This branch repeats every frame after expiry. With an animator the area stays in
            // place playing Stop with damage off, and without one it is destroyed at once.
            this.soundEffectsManager.StopLoopSound();
            if (animator != null)
            {
                animator.Play("Stop");
                damageCollider.enabled = false;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Call this after the base DefineParameters, because the particle length here is derived from
    /// duration.
    /// </summary>
    public void DefineFireParameters(int burnDamage, float _timeBetweenFireProjectiles)
    {
        this.reactionCollider.DefineSkillReagentType(ReactingSkillsType.Fire);
        // Instantiating the debuff gives this area its own copy, so setting its damage does not
        // change the serialized asset shared with other areas.
        this.burnDebuff = Instantiate(this.burnDebuff);
        this.burnDebuff.damage = burnDamage;
        this.timeBetweenFireProjectiles = _timeBetweenFireProjectiles;             

        this.skillDamageCollider.SetStatusEffect(this.burnDebuff, 1);

        if (particle != null)
        {
            particle.Stop();
            ParticleSystem.MainModule mainModule = this.particle.main;
            // Particles stop emitting 3 s before the area ends, so a 10 s fire emits for 7 s. The
            // system is stopped first because Unity does not allow setting main duration while it
            // is playing.
            mainModule.duration = duration - 3f;
            particle.Play();
        }            
    }

    /// <summary>
    /// Spawns one fireball at the area's center with the area's damage field, no knockback and this
    /// area's crit chance. A random 0–360° is added to this object's Z angle, so successive
    /// fireballs fly in unrelated directions.
    /// </summary>
    public void SpawnFireballProjectile()
    {
        SkillDamageCollider skillDamageCollider = Instantiate(fireballProjectile, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
        skillDamageCollider.SetAttributes(this.damage, 0, this.critChance, true);
        skillDamageCollider.skillID = 131;
        float angle = Random.Range(0f, 360f);
        skillDamageCollider.transform.eulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + angle);
    }

    public Reagent GetSkillReagent()
    {
        return Reagent.Sulfur;
    }

    /// <summary>
    /// Returns false and does nothing if the area has already reacted or meets another fire skill.
    /// Otherwise it marks itself reacted and returns true, even for Plant, which only destroys the
    /// area, and for any type without a case, which uses up the reaction but leaves the area alive.
    /// </summary>
    public bool ReactToOtherSkill(ReactingSkillsType skillType, bool isReactiveResidue)
    {
        if (alreadyReacted || skillType == ReactingSkillsType.Fire)
            return false;

        Alchemist alchemist = StageManager.instance.player as Alchemist;

        alreadyReacted = true;
        switch (skillType)
        {
            case ReactingSkillsType.Poison:
                BurstAttack burstAttack = Instantiate(reactiveExplosionPrefab, transform.position, Quaternion.identity).GetComponent<BurstAttack>();
                // The poison reaction is an explosion worth five times the area's damage field, so
                // 12 becomes 60. It carries the burn debuff plus a poison debuff with
                // healthPercentageDamage 0.1 on a 1 s interval.
                burstAttack.DefineParameters(damage * 5, 0, critChance);
                burstAttack.skillDamageCollider.SetStatusEffect(this.burnDebuff, 1);

                // A separate copy is made so the explosion's poison values do not overwrite the
                // serialized poisonDebuff asset.
                this.poisonDebuff = Instantiate(this.poisonDebuff);
                this.poisonDebuff.healthPercentageDamage = 0.1f;
                this.poisonDebuff.damageInterval = 1f;

                burstAttack.skillDamageCollider.SetStatusEffect(poisonDebuff, 1);
                alchemist.ApplyEurekaBonus();
                Destroy(gameObject);
            break;

            case ReactingSkillsType.Electric:
                LightningRodReaction lightningRod = Instantiate(lightningRodPrefab, transform.position, Quaternion.identity).GetComponent<LightningRodReaction>();
                // Follows the base DefineParameters order: damage, knockback 0.5, crit, duration
                // 20, area multiplier 1 and damage interval 1.
                lightningRod.DefineParameters(damage, 0.5f, critChance, 20, 1f, 1f);
                alchemist.ApplyEurekaBonus();
                Destroy(gameObject);
            break;

            case ReactingSkillsType.Plant:
                Destroy(gameObject);
                break;

            case ReactingSkillsType.Dark:
                // The dark reaction releases an evil spirit burst for three times the area's
                // damage, so 12 becomes 36.
                Instantiate(evilSpiritPrefab, transform.position, Quaternion.identity).GetComponent<BurstAttack>().DefineParameters(damage * 3, 0, critChance);
                alchemist.ApplyEurekaBonus();
                Destroy(gameObject);
            break;
        }

        return true;
    }

    public void IncreaseSkillSize(float sizeMultiplier, float maxSizeIncrease)
    {
        if (currentVialSizeIncrease >= maxSizeIncrease)
            return;

        // Each accepted call multiplies the current scale by (1 + sizeMultiplier), so growth
        // compounds: two 0.2 calls give 1.2 × 1.2 = 1.44. The cap is checked before adding, so the
        // last call can push the sum past the cap; with a 0.5 cap and 0.2 steps, three calls apply
        // for a sum of 0.6.
        transform.localScale = transform.localScale + (transform.localScale * sizeMultiplier);

        currentVialSizeIncrease += sizeMultiplier;
    }
    public void IncreaseSkillDamage(float damageMultiplier, float maxDamageIncrease)
    {
        if (currentVialDamageIncrease >= maxDamageIncrease)
            return;

        // Rounding up makes any positive multiplier add at least 1, so 10 damage with 0.15 gives
        // 10 + ceil(1.5) = 12. Only the collider's damage changes; the damage field used by
        // fireballs and reactions keeps its value.
        skillDamageCollider.UpdateDamage(skillDamageCollider.damage + Mathf.CeilToInt(skillDamageCollider.damage * damageMultiplier));

        // Adds the multiplier, so increases apply until their sum reaches the cap.
        currentVialDamageIncrease += damageMultiplier;
    }
}
