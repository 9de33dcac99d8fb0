/*
 * Summons a statue that, once complete, fires a fixed number of feather volleys and then vanishes.
 * DefineParameters must run first to set the skill stats, the attack count and the owning
 * EmpressOfTheSkies. Update steps through a small state machine over isAttacking and
 * isBetweenAttacks. It starts the Attack animation, AttackFinished switches to a pause, and the
 * pause timer re-arms the next attack. After the last attack ends, Vanish plays, and
 * VanishFinished reports back to the skill and destroys the statue.
 */
using FMODUnity;
using UnityEngine;
using System.Collections.Generic;

public class BirdStatue : SculptorStatue
{
    public GameObject featherProjectilePrefab;
    public GameObject damageEffect;
    public List<Transform> firingPoints;
    public SoundEffectsManager soundEffectsManager;
    float damageIntervalsDelay;
    float currentDamageElapsedTime;
    int skillDamage;
    float skillKnockback;
    float critChance;

    int amountOfAttacks;
    int currentAttacksDone;
    bool isFeatherFanActivated;
    bool isMaxLevel;
    bool isAttacking;
    bool isBetweenAttacks;
    EmpressOfTheSkies statueSkill;
    int baseSkillDamage;

    void Update()
    {
        if (isComplete)
        {

            // currentAttacksDone goes up when an attack starts, so with amountOfAttacks 3 the
            // Attack animation is started exactly three times.
            if(currentAttacksDone < amountOfAttacks)
            {
                if (!isBetweenAttacks)
                {
                    if (!isAttacking)
                    {
                        isAttacking = true;
                        currentAttacksDone++;
                        animator.Play("Attack", 0, 0);
                    }
                } else
                {
                    // This is the pause before the next volley. The timer goes back to 0 so each
                    // pause is measured from scratch.
                    currentDamageElapsedTime += Time.deltaTime;
                    if (currentDamageElapsedTime > damageIntervalsDelay)
                    {
                        currentDamageElapsedTime = 0;
                        isBetweenAttacks = false;
                    }
                }
                

            } else
            {
                // Waiting for isAttacking to clear lets the last volley's animation finish before
                // Vanish begins.
                if (!isAttacking)
                {
                    animator.Play("Vanish");
                }
            }


        }
        else
        {
            ProcessFadeTimer();
        }
    }

    public void DefineParameters(EmpressOfTheSkies _statueSkill, int _skillDamage, float _skillKnockback, float _critChance, int _sculptsNeededToComplete, int _amountOfAttacks, bool _isMaxLevel, bool _isFeatherFanActivated)
    {
        statueSkill = _statueSkill;
        sculptsNeededToComplete = _sculptsNeededToComplete;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        isFeatherFanActivated = _isFeatherFanActivated;
        amountOfAttacks = _amountOfAttacks;
        // Later damage buffs scale from this starting value, not from an already buffed one.
        baseSkillDamage = skillDamage;
        isMaxLevel = _isMaxLevel;
        completionUI.UpdateIndicator(false, 0);
        (StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfStatuesPlaced(1);
    }

    /// <summary>
    /// Fires one feather per firing point along that point's z rotation. With the fan upgrade, two
    /// more go out at +45 and -45 degrees, so 4 points give 4 feathers, or 12 with the fan.
    /// </summary>
    void SpawnFeatherProjectiles()
    {
        for (int i = 0; i < firingPoints.Count; i++) 
        {
            CreateFeatherProjectile(firingPoints[i].position, firingPoints[i].localEulerAngles.z);

            if (isFeatherFanActivated)
            {
                CreateFeatherProjectile(firingPoints[i].position, firingPoints[i].localEulerAngles.z + 45f);
                CreateFeatherProjectile(firingPoints[i].position, firingPoints[i].localEulerAngles.z - 45f);
            }    
        }
    }

    void CreateFeatherProjectile(Vector3 position, float angle)
    {
        Instantiate(featherProjectilePrefab, position, Quaternion.identity).GetComponent<BirdStatueFeatherProjectile>().DefineParameters(skillDamage, skillKnockback, critChance, isMaxLevel, damageEffect, angle);
    }

    protected override void VanishFinished()
    {
        base.VanishFinished();
        // Frees a summon slot on the owning skill before the object is destroyed.
        statueSkill.DecreaseAmountOfSummonedStatues();
        Destroy(gameObject);
    }

    protected override void CompleteStatue()
    {
        base.CompleteStatue();
        soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Bird_Cry");
    }

    void AttackFinished()
    {
        // Enters the pause and holds the "Stage 3" pose until the delay in Update runs out.
        isBetweenAttacks = true;
        isAttacking = false;
        animator.Play("Stage 3", 0, 0);
    }

    public override void IncreaseStatueDamage(float damageMultiplier)
    {
        base.IncreaseStatueDamage(damageMultiplier);
        // Adds a share of the starting damage, rounded to an int; for example, base 10 with
        // multiplier 0.2 adds 2. The matching decrease subtracts the same rounded amount, so a
        // paired increase and decrease cancel out.
        skillDamage += Mathf.RoundToInt(baseSkillDamage * damageMultiplier);
    }

    public override void DecreaseStatueDamage(float damageMultiplier)
    {
        base.DecreaseStatueDamage(damageMultiplier);
        skillDamage -= Mathf.RoundToInt(baseSkillDamage * damageMultiplier);
    }
}
