/*
 * Runs a stationary summon. After CanAttack enables it, it picks a random enemy within skillRange,
 * plays an attack animation and waits damageInterval between attacks until attackAmount attacks
 * are done, then plays Vanish. Claws spawned by SpawnClawAttack report kills through
 * IncreaseEnemiesDefeated, which heals the player every enemiesNeededForHealing kills. The summon
 * also reacts with other skills as a Dark, Cinnabar-holding skill, and vial effects can enlarge it
 * and raise its damage up to a cap.
 */
using UnityEngine;

public class SappingManusSummon : MonoBehaviour , IReactiveSkill , IReactToVialSkill
{
    public SkillReactionCollider reactionCollider;
    public GameObject clawAttackPrefab;
    public Animator animator;
    public SkillDurationIndicator healingProgressIndicator;

    //REACTIONS
    public GameObject evilEyePrefab;
    public GameObject evilSpiritPrefab;
    public GameObject poisonSnakeSpawnerPrefab;

    public SoundEffectsManager soundEffectsManager;
    public BleedingDebuff bleedingDebuff;

    public float skillRange;

    private int attackAmount = 1;
    private int attackVersion = 1;

    private float clawAttackSizeMultiplier = 1;

    private float currentDamageElapsedTime;

    private bool isAttacking;
    private bool isBetweenAttacks;

    private Transform targetEnemy;
    private Collider2D[] enemiesInRange;

    private bool canAttack;

    private int damage;
    private float critChance;
    private int currentAttacksDone;
    private float damageInterval;

    private float bleedChance;

    private int enemiesNeededForHealing;
    private int currentEnemiesDefeated;

    private int skillID;
    private float currentVialDamageIncrease;
    private float currentVialSizeIncrease;
    private bool alreadyReacted;

    public void DefineParameters(int _damage, float _critChance, int _attackAmount, float _damageInterval, float _bleedChance , float _sizeMultiplier, int _attackVersion, float _skillRange, int _enemiesNeededForHealing, int _skillID)
    {
        // The reaction collider offers Dark to the skills it touches, and ReactToOtherSkill
        // rejects Dark, so two overlapping summons do not react with each other.
        reactionCollider.DefineSkillReagentType(ReactingSkillsType.Dark);
        damage = _damage;
        critChance = _critChance;
        attackAmount = _attackAmount;
        damageInterval = _damageInterval;
        bleedChance = _bleedChance;
        attackVersion = _attackVersion;
        clawAttackSizeMultiplier = _sizeMultiplier;
        skillRange = _skillRange;
        skillID = _skillID;
        enemiesNeededForHealing = _enemiesNeededForHealing;

        // Replaces the assigned debuff with a runtime copy, so the status data used by this
        // summon's claws is kept apart from the original asset and from other summons.
        bleedingDebuff = Instantiate(bleedingDebuff);
    }

    private void Update()
    {
        // Each cycle runs an idle scan, then the attack animation until AttackFinished sets
        // isBetweenAttacks, then a damageInterval wait before the next scan.
        if (canAttack)
        {
            if (currentAttacksDone < attackAmount)
            {
                if (!isBetweenAttacks)
                {
                    if (!isAttacking)
                    {
                        // The scan centre is raised 0.16 units above the pivot, the same offset
                        // SpawnClawAttack uses.
                        enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x , transform.position.y + 0.16f , transform.position.z), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));

                        if (enemiesInRange.Length > 0)
                        {
                            isAttacking = true;
                            currentAttacksDone++;

                            int randomTarget = Random.Range(0, enemiesInRange.Length);
                            targetEnemy = enemiesInRange[randomTarget].transform;

                            animator.Play("Attack" + attackVersion.ToString() , 0, 0);
                        }
                    }
                }
                else
                {
                    currentDamageElapsedTime += Time.deltaTime;

                    if(currentDamageElapsedTime > damageInterval)
                    {
                        currentDamageElapsedTime = 0;
                        isBetweenAttacks = false;
                    }
                }
            }
            else
            {
                // Vanish is requested every frame once all attacks are counted, but only after the
                // last attack animation has cleared isAttacking.
                if (!isAttacking)
                {
                    animator.Play("Vanish");
                }
            }
        }
    }

    public Reagent GetSkillReagent()
    {
        return Reagent.Cinnabar;
    }

    public bool ReactToOtherSkill(ReactingSkillsType skillType , bool isReactiveResidue)
    {
        // Only the first non-Dark reaction is accepted. Later calls return false, which lets a
        // residue move on to another component.
        if(alreadyReacted || skillType == ReactingSkillsType.Dark)
        {
            return false;
        }

        Alchemist alchemist = StageManager.instance.player as Alchemist;
        alreadyReacted = true;
        // Fire and Poison spawn their effect only when triggered by residue; a direct skill
        // contact just removes the summon. Electric spawns the turret either way, and Plant only
        // removes the summon.
        switch (skillType)
        {
            case ReactingSkillsType.Fire:
                if (isReactiveResidue)
                {
                    //Spawn Evil Spirit
                    GameObject prefab = Instantiate(evilSpiritPrefab, transform.position, Quaternion.identity);
                    BurstAttack burstAttack = prefab.GetComponent<BurstAttack>();
                    burstAttack.DefineParameters(damage * 3, 0, critChance);

                    alchemist.ApplyEurekaBonus();
                }

                Destroy(gameObject);
                break;
            case ReactingSkillsType.Poison:
                if (isReactiveResidue)
                {
                    alchemist.ApplyEurekaBonus();

                    GameObject spawner = Instantiate(poisonSnakeSpawnerPrefab, transform.position, Quaternion.identity);
                    PoisonSnakeSpawner snake = spawner.GetComponent<PoisonSnakeSpawner>();
                    snake.DefineParameters(damage * 2, critChance);
                }

                Destroy(gameObject);
                break;
            case ReactingSkillsType.Electric:
                alchemist.ApplyEurekaBonus();

                GameObject evilEyePrefab = Instantiate(this.evilEyePrefab, transform.position, Quaternion.identity);
                EvilEyeTurret evilEye = evilEyePrefab.GetComponent<EvilEyeTurret>();
                evilEye.DefineParameters(damage, critChance, 5, 0.5f, 2.5f, enemiesNeededForHealing);

                Destroy(gameObject);
                break;
            case ReactingSkillsType.Plant:

                Destroy(gameObject);
                break;
        }

        // A type with no case still counts as the one reaction and returns true, but leaves the
        // summon in place.
        return true;
    }

    private void SpawnClawAttack()
    {
        // Rescans rather than reusing the target picked in Update. With nobody in range,
        // Random.Range(0, 0) returns 0, the check fails and no claw is spawned.
        enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));
        int randomTarget = Random.Range(0, enemiesInRange.Length);

        if (randomTarget < enemiesInRange.Length)
        {
            targetEnemy = enemiesInRange[randomTarget].transform;
        }
        else
        {
            return;
        }

        Vector3 targetPosition = new Vector3(targetEnemy.position.x , targetEnemy.position.y + 0.16f , targetEnemy.position.z);
        GameObject prefab = Instantiate(clawAttackPrefab , targetPosition , Quaternion.identity);

        SappingManusClawAttackCollider clawAttack = prefab.GetComponent<SappingManusClawAttackCollider>();
        clawAttack.SetAttributes(damage, 0, critChance, true);
        clawAttack.skillID = skillID;
        prefab.transform.localScale *= clawAttackSizeMultiplier;

        if(bleedChance > 0)
        {
            clawAttack.SetStatusEffect(bleedingDebuff, 1, true);
        }

        soundEffectsManager.PlaySound("event:/SFX/Player/Viala/SappingManus_Attack");

        clawAttack.DefineSummon(this);
    }

    private void CanAttack()
    {
        // Until this runs, Update does nothing, so the summon neither scans nor vanishes.
        canAttack = true;
    }

    private void AttackFinished()
    {
        isBetweenAttacks = true;
        isAttacking = false;
    }

    public void IncreaseEnemiesDefeated()
    {
        currentEnemiesDefeated++;

        // For example, with 20 needed, the 19th kill shows 0.95 on the indicator and the 20th
        // heals 1 and resets the indicator to 0.
        if (currentEnemiesDefeated >= enemiesNeededForHealing)
        {
            currentEnemiesDefeated = 0;
            StageManager.instance.player.HealCharacter(1);
        }

        healingProgressIndicator.UpdateIndicator((float)currentEnemiesDefeated / enemiesNeededForHealing);
    }

    public void IncreaseSkillSize(float sizeMultiplier, float maxSizeIncrease)
    {
        // The cap is checked before adding, so the last step can pass it: with 0.2 steps and a 0.5
        // cap the totals go 0.2, 0.4, 0.6 and then stop.
        if(currentVialSizeIncrease >= maxSizeIncrease)
        {
            return;
        }
        // The body's scale compounds by (1 + sizeMultiplier) on each call, while the claw
        // multiplier grows additively.
        transform.localScale += transform.localScale * sizeMultiplier;
        clawAttackSizeMultiplier += sizeMultiplier;

        currentVialSizeIncrease += sizeMultiplier;
    }

    public void IncreaseSkillDamage(float damageMultiplier, float maxDamageIncrease)
    {
        if(currentVialDamageIncrease >= maxDamageIncrease)
        {
            return;
        }

        // Rounds up, so 10 damage with a 0.25 multiplier gains ceil(2.5) = 3 and becomes 13. The
        // cap works the same way as the size cap.
        damage += Mathf.CeilToInt((damage * damageMultiplier));
        currentVialDamageIncrease += damageMultiplier;
    }
}
