/*
 * Runs one bear statue summoned by BearClaw. Once the base statue reports it complete, Update
 * scans a circle for targets, starts an attack on a random one, then waits, and repeats until
 * amountOfAttacks attacks have started or skillDuration runs out, after which it plays Vanish.
 * DefineParameters copies every combat value from the skill and has to run before the statue acts.
 * SpawnClawAttack places the claw hitbox on the chosen target, and at max level a mirrored second
 * claw with bleeding. When the vanish ends, the owning BearClaw gets its charge back and the
 * statue is destroyed.
 */
using UnityEngine;

public class BearStatue : SculptorStatue
{
    public GameObject clawAttackPrefab;
    public GameObject damageEffect;
    public BleedingDebuff bleedingDebuff;
    public SoundEffectsManager soundEffectsManager;
    /// <summary>
    /// Seconds since completion, compared with skillDuration. It is never reset here, so the
    /// duration counts only once.
    /// </summary>
    float elapsedTime;
    float skillDuration;
    float damageIntervalsDelay;
    float currentDamageElapsedTime;
    int skillDamage;
    float skillKnockback;
    float critChance;
    int amountOfAttacks;
    int currentAttacksDone;
    float skillSizeMultiplier;
    float skillRange;
    bool isMaxLevel;
    BearClaw statueSkill;
    /// <summary>
    /// Together with isBetweenAttacks this is a three-step cycle: scanning (both false), attacking
    /// (until AttackFinished), and waiting (until damageIntervalsDelay has passed).
    /// </summary>
    bool isAttacking;
    bool isBetweenAttacks;
    Transform targetEnemy, targetEnemy2;
    Collider2D[] enemiesInRange;

    /// <summary>
    /// Damage as set at creation. Buffs add and remove multiples of it, so stacked changes stay
    /// proportional to the original value.
    /// </summary>
    int baseSkillDamage;
    int skillID;
    
    // Update is called once per frame
    void Update()
    {
        // Until the statue is complete, it only runs the base fade timer.
        if (isComplete)
        {
            elapsedTime += Time.deltaTime;

            // This makes it so the attack animation plays before vanishing
            if (elapsedTime < skillDuration)
            {
                // The count rises when an attack starts. With amountOfAttacks 2, the third cycle
                // skips scanning and goes to Vanish once the current attack ends.
                if (currentAttacksDone < amountOfAttacks)
                {
                    if (!isBetweenAttacks)
                    {
                        if (!isAttacking)
                        {
                            // The circle is centred 0.16 units above the statue and covers the
                            // Enemy, EnemyBoss and FieldEvent layers.
                            enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));

                            // With nothing in range the statue keeps scanning every frame and
                            // spends no attack.
                            if(enemiesInRange.Length > 0)
                            {
                                isAttacking = true;
                                currentAttacksDone++;
                                int index = Random.Range(0, enemiesInRange.Length);
                                targetEnemy = enemiesInRange[index].transform;
                                // Passing time 0 restarts the clip from its first frame even if
                                // the animator is already in that state.
                                animator.Play("Attack", 0, 0);
                            }
                        }
                    }
                    else
                    {
                        currentDamageElapsedTime += Time.deltaTime;

                        if (currentDamageElapsedTime > damageIntervalsDelay)
                        {
                            currentDamageElapsedTime = 0;
                            isBetweenAttacks = false;
                        }
                    }
                }
                else if (!isAttacking)
                {
                    // Waiting for isAttacking to clear lets the last attack animation finish
                    // before the vanish starts.
                    animator.Play("Vanish");
                }
            }
            else if (!isAttacking)
            {
                // Time can run out during an attack; in that case the vanish waits until
                // AttackFinished clears isAttacking.
                animator.Play("Vanish");
            }

        }
        else
        {
            ProcessFadeTimer();
        }
    }

    public void DefineParameters(BearClaw _statueSkill, int _skillDamage, float _skillKnockback, float _critChance, int _sculptsNeededToComplete, int _amountOfAttacks, bool _isMaxLevel, float _skillDuration, float _skillSizeMultiplier, float _skillRange, int _skillID)
    {
        statueSkill = _statueSkill;
        sculptsNeededToComplete = _sculptsNeededToComplete;
        skillDamage = _skillDamage;
        // Set here and never changed, this is the fixed base for the damage increase and decrease
        // below.
        baseSkillDamage = skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDuration = _skillDuration;
        amountOfAttacks = _amountOfAttacks;
        skillSizeMultiplier = _skillSizeMultiplier;
        skillRange = _skillRange;
        isMaxLevel = _isMaxLevel;
        skillID = _skillID;
        
        completionUI.UpdateIndicator(false, 0);
        (StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfStatuesPlaced(1, true);
    }

    void SpawnClawAttack()
    {
        Vector3 spawnPosition;
        // Null when no target is stored or its object was destroyed, since Unity's == null is true
        // for destroyed objects. A replacement is then drawn from the Enemy layer only.
        if (targetEnemy == null)
        {

            enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy"));

            // Integer Random.Range excludes its maximum and gives 0 for an empty range. So with no
            // hits, index 0 fails the check below and nothing spawns.
            int index = Random.Range(0, enemiesInRange.Length);

            if (index < enemiesInRange.Length)
            {
                targetEnemy = enemiesInRange[index].transform;
            }
            else
            {
                return;
            }
        }
        
        spawnPosition = new Vector3(targetEnemy.position.x, targetEnemy.position.y + 0.16f, targetEnemy.position.z);

        GameObject clawAttack = Instantiate(clawAttackPrefab, spawnPosition, Quaternion.identity);

        SkillDamageCollider skillDamageCollider = clawAttack.GetComponent<SkillDamageCollider>();

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        skillDamageCollider.skillID = skillID;

        clawAttack.transform.localScale *= skillSizeMultiplier;

        // The second target is drawn from the wider layer set. With no hits, it falls back to the
        // first target, so both claws land on the same enemy.
        if (isMaxLevel)
        {
            enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));

            int index = Random.Range(0, enemiesInRange.Length);
            targetEnemy2 = index < enemiesInRange.Length ? enemiesInRange[index].transform : targetEnemy;

            spawnPosition = new Vector3(targetEnemy2.position.x, targetEnemy2.position.y + 0.16f, targetEnemy2.position.z);

            GameObject clawAttack2 = Instantiate(clawAttackPrefab, spawnPosition, Quaternion.identity);

            SkillDamageCollider skillDamageCollider2 = clawAttack2.GetComponent<SkillDamageCollider>();

            skillDamageCollider2.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            // Bleeding with chance 1 is added to both claws, but only at max level.
            skillDamageCollider.SetStatusEffect(bleedingDebuff, 1f, true);
            skillDamageCollider2.SetStatusEffect(bleedingDebuff, 1f, true);
            // Negating x mirrors the second claw horizontally while it scales like the first.
            clawAttack2.transform.localScale = new Vector3(clawAttack2.transform.localScale.x * -skillSizeMultiplier, clawAttack2.transform.localScale.y *  skillSizeMultiplier, clawAttack2.transform.localScale.z * skillSizeMultiplier);
            skillDamageCollider2.skillID = skillID;
        }
    }

    protected override void VanishFinished() 
    {
        base.VanishFinished();
        // Hands a charge back to BearClaw, which clears its cooldown flag and refreshes the skill
        // indicator.
        statueSkill.DecreaseAmountOfSummonedStatues();
        Destroy(gameObject);
    }
    void AttackFinished()
    {
        // Starts the waiting step, and Update holds it until damageIntervalsDelay elapses. "Stage
        // 3" restarts from its first frame.
        isBetweenAttacks = true;
        isAttacking = false;
        animator.Play("Stage 3", 0, 0);
    }
    protected override void CompleteStatue() 
    {
        base.CompleteStatue();
        soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Bear_Statue_Growl");
    }

    public override void IncreaseStatueDamage(float damageMultiplier)
    {
        base.IncreaseStatueDamage(damageMultiplier);
        // Example: with base 10 and multiplier 0.3, this adds 3, and DecreaseStatueDamage with the
        // same multiplier takes the same 3 away.
        skillDamage += Mathf.RoundToInt(baseSkillDamage*damageMultiplier);
    }

    public override void DecreaseStatueDamage(float damageMultiplier)
    {
        base.DecreaseStatueDamage(damageMultiplier);
        skillDamage -= Mathf.RoundToInt(baseSkillDamage*damageMultiplier);
    }
}
