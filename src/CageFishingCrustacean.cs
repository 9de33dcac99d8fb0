/*
 * The creature released from an opened cage. It scales its damage, attack count and attack size by
 * the rolled outcome, then keeps picking a random enemy in range and attacking until its attacks
 * are spent, after which it vanishes. CageFishingCage calls DefineParameters right after
 * instantiation, which also credits the Fisherman with caught fish. Update drives the attack cycle
 * from flags that CanAttack and AttackFinished set. SpawnClawAttack and ShootCannon create the
 * actual PincerAttack and SuperCornProjectile objects, making two of each when
 * doesTwoAttacksAtOnce is set, and SpawnClawAttack reads the targetEnemy that Update chose.
 */
using System.Collections.Generic;
using UnityEngine;

public class CageFishingCrustacean : MonoBehaviour
{
    public GameObject clawAttackPrefab;
    public GameObject cannonShotPrefab;
    public GameObject damageEffect;
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;
    public BleedingDebuff bleedingDebuff;

    /// <summary>
    /// Both lists are indexed by outcome, so each needs an entry for every outcome index passed to
    /// DefineParameters.
    /// </summary>
    public List<int> amountOfFishPerOutcome = new List<int>();
    public List<FishSize> fishSizePerOutcome = new List<FishSize>();

    public float skillRange;
    public Transform firingPoint;
    public Transform backFiringPoint;

    // SOUNDS
    public SoundEffectsManager soundEffectsManager;

    // TIMERS
    private float damageIntervalsDelay;
    /// <summary>
    /// Measures the pause after AttackFinished; it is compared against damageIntervalsDelay before
    /// the next scan is allowed.
    /// </summary>
    private float currentDamageElapsedTime;


    // SKILL PARAMETERS
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private int amountOfAttacks;
    /// <summary>
    /// Incremented when an attack starts, not when it lands, so the attack in progress already
    /// counts.
    /// </summary>
    private int currentAttacksDone;
    private float skillSizeMultiplier;

    private bool doesTwoAttacksAtOnce;
    private bool shouldCauseBleeding;


    private bool isAttacking;
    private bool isBetweenAttacks;

    private Transform targetEnemy;
    private Transform targetEnemy2;

    private Collider2D[] enemiesInRange;

    private int currentOutcomeIndex; // when equal to 0, regular, when equal to 1, better, when equal to 2, great, when eqaul to 3, perfect

    /// <summary>
    /// Stays false until CanAttack runs, and Update does nothing before that.
    /// </summary>
    private bool canAttack;

    /// <summary>
    /// Switches the cannon between firingPoint and backFiringPoint after each shot that found a
    /// target.
    /// </summary>
    private bool shootBackwards;

    private int skillID;
    void Update()
    {
        if (canAttack)
        {
            if (currentAttacksDone < amountOfAttacks)
            {
                if (!isBetweenAttacks)
                {
                    if (!isAttacking)
                    {
                        // The scan circle is centred 0.16 units above the pivot and only hits the
                        // Enemy and EnemyBoss layers. While nothing is in range, the scan repeats
                        // every frame.
                        enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss"));

                        if (enemiesInRange.Length > 0)
                        {

                            isAttacking = true;

                            currentAttacksDone += 1;

                            // The int overload of Random.Range excludes the upper bound, and the
                            // length here is at least one, so the index is always valid.
                            int randomValue = UnityEngine.Random.Range(0, enemiesInRange.Length);
                            targetEnemy = enemiesInRange[randomValue].transform;
                            // Restarts Attack from its first frame even if the animator is already
                            // in that state.
                            animator.Play("Attack", 0, 0f);
                        }
                    }
                }
                else
                {
                    currentDamageElapsedTime += Time.deltaTime;

                    // Once the pause exceeds damageIntervalsDelay, the timer resets and the next
                    // frame may start a new scan.
                    if (currentDamageElapsedTime > damageIntervalsDelay)
                    {
                        currentDamageElapsedTime = 0f;
                        isBetweenAttacks = false;
                    }
                }
            } else
            {
                // Vanish is requested only after the last attack has finished, so an attack still
                // in progress completes first.
                if (!isAttacking)
                {
                    animator.Play("Vanish");
                }

            }
        }
    }

    /// <summary>
    /// Outcome 0 halves the damage and gives one attack at half size, 1 gives base damage and two
    /// attacks, 2 doubles the damage for four attacks at 1.5 size, and 3 triples the damage for
    /// four attacks at double size.
    /// </summary>
    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance,bool _doesTwoAttacksAtOnce, bool _shouldCauseBleeding, int outcomeIndex, int _skillID)
    {
        this.skillKnockback = _skillKnockback;
        this.critChance = _critChance;
        this.doesTwoAttacksAtOnce = _doesTwoAttacksAtOnce;
        this.shouldCauseBleeding = _shouldCauseBleeding;
        this.currentOutcomeIndex = outcomeIndex;
        this.animator.SetFloat("outcomeIndex", this.currentOutcomeIndex);
        this.skillID = _skillID;

        Fisherman fisherman = StageManager.instance.player as Fisherman;

        if (outcomeIndex ==0) // regular
        {
            amountOfAttacks =1;
            // Integer division rounds down, so a base of 15 gives 7.
            skillDamage = _skillDamage / 2;
            skillDamageCollider.SetAttributes(skillDamage, _skillKnockback, _critChance, true);
            skillSizeMultiplier = 0.5f;
        } else if (outcomeIndex == 1) // better
        {
            amountOfAttacks =2;
            skillDamage = _skillDamage;
            skillDamageCollider.SetAttributes(skillDamage, _skillKnockback, _critChance, true);
            skillSizeMultiplier = 1f;
        }
        else if (outcomeIndex == 2) // great
        {
            // The collider receives the already scaled damage; for example, a base of 10 becomes
            // 20 here and 30 for perfect.
            skillDamage = _skillDamage * 2;
            skillDamageCollider.SetAttributes(skillDamage, _skillKnockback, _critChance, true);
            amountOfAttacks = 4;
            skillSizeMultiplier = 1.5f;
        } else // perfect
        {
            // Any index other than 0, 1 or 2 takes these perfect values.
            skillDamage = _skillDamage * 3;
            skillDamageCollider.SetAttributes(skillDamage, _skillKnockback, _critChance, true);
            amountOfAttacks = 4;
            skillSizeMultiplier = 2f;
        }
        // Both lists are read with the raw outcome index, so that index must be below each list's
        // Count.
        fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[outcomeIndex], fishSizePerOutcome[outcomeIndex]);
    }

    /// <summary>
    /// Fires one SuperCornProjectile at a random enemy within skillRange of the pivot, or two with
    /// doesTwoAttacksAtOnce. Each target is drawn independently, so both shots can aim at the same
    /// enemy. When no enemy is in range, nothing is fired and the side does not switch.
    /// </summary>
    void ShootCannon()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Turretnana_shot");
        Collider2D[] enemyAlimentsInRange = Physics2D.OverlapCircleAll(transform.position, skillRange, LayerMask.GetMask("Enemy", "EnemyBoss"));
        Vector3 usedfiringPoint;
        if (shootBackwards)
        {
            usedfiringPoint = backFiringPoint.position;
        } else
        {
            usedfiringPoint = firingPoint.position;
        }

        if (enemyAlimentsInRange.Length > 0)
        {
            int randomValue = UnityEngine.Random.Range(0, enemyAlimentsInRange.Length);
            // shootPosition is an offset from firingPoint to the target, not a world position.
            Vector3 shootPosition = enemyAlimentsInRange[randomValue].transform.position - firingPoint.position;
            SuperCornProjectile superCorn = Instantiate(cannonShotPrefab, usedfiringPoint, Quaternion.identity).GetComponent<SuperCornProjectile>();
            superCorn.DefineParameters(shootPosition,  skillDamage, skillKnockback, critChance, skillID);
            if (doesTwoAttacksAtOnce)
            {
                randomValue = UnityEngine.Random.Range(0, enemyAlimentsInRange.Length);
                shootPosition = enemyAlimentsInRange[randomValue].transform.position - firingPoint.position;
                SuperCornProjectile superCorn2 = Instantiate(cannonShotPrefab, usedfiringPoint, Quaternion.identity).GetComponent<SuperCornProjectile>();
                superCorn2.DefineParameters(shootPosition,   skillDamage, skillKnockback, critChance, skillID);
            }

            shootBackwards = !shootBackwards;
        }

    }

    /// <summary>
    /// Places a PincerAttack on targetEnemy, scaled by skillSizeMultiplier. If that target was
    /// destroyed after Update picked it, a fresh scan picks another; when none is found, the method
    /// returns without attacking.
    /// </summary>
    void SpawnClawAttack()
    {
        if (targetEnemy == null)
        {
            enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss"));
            // With no enemies, Random.Range(0, 0) returns 0, which fails the bound check below and
            // ends the method.
            int randomValue = UnityEngine.Random.Range(0, enemiesInRange.Length);
            if (randomValue < enemiesInRange.Length)
            {
                targetEnemy = enemiesInRange[randomValue].transform;
            } else
            {
                return;
            }
            
        }

        Vector3 rangeSpawnPosition = new Vector3(targetEnemy.position.x, targetEnemy.position.y + 0.16f, targetEnemy.position.z);
        PincerAttack pincerAttack = Instantiate(clawAttackPrefab, rangeSpawnPosition, Quaternion.identity).GetComponent<PincerAttack>();
        pincerAttack.DefineParameters(skillDamage, skillKnockback, critChance, currentOutcomeIndex);
        // The prefab's own scale is multiplied; for example, a scale of 1 becomes 1.5 for a great
        // outcome.
        pincerAttack.transform.localScale = pincerAttack.transform.localScale * skillSizeMultiplier;
        pincerAttack.skillDamageCollider.skillID = skillID;
        if (doesTwoAttacksAtOnce)
        {
            enemiesInRange = Physics2D.OverlapCircleAll(new Vector3(transform.position.x, transform.position.y + 0.16f, transform.position.z), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss"));
            int randomValue = UnityEngine.Random.Range(0, enemiesInRange.Length);
            // Falls back to the first target when the second scan finds nothing; the second target
            // may also be the same as the first.
            targetEnemy2 = enemiesInRange.Length > 0 ? enemiesInRange[randomValue].transform : targetEnemy;
            Vector3 rangeSpawnPosition2 = new Vector3(targetEnemy2.position.x, targetEnemy2.position.y + 0.16f, targetEnemy2.position.z);
            PincerAttack pincerAttack2 = Instantiate(clawAttackPrefab, rangeSpawnPosition2, Quaternion.identity).GetComponent<PincerAttack>();

            pincerAttack2.DefineParameters(skillDamage, skillKnockback, critChance, currentOutcomeIndex);
            if (shouldCauseBleeding)
            {
                pincerAttack.skillDamageCollider.SetStatusEffect(bleedingDebuff, 1f, true);
                pincerAttack2.skillDamageCollider.SetStatusEffect(bleedingDebuff, 1f, true);
            }
            // The second pincer is scaled like the first but mirrored on the x axis by the
            // negative factor.
            pincerAttack2.transform.localScale = new Vector3(pincerAttack2.transform.localScale.x * -skillSizeMultiplier, pincerAttack2.transform.localScale.y * skillSizeMultiplier, pincerAttack2.transform.localScale.z * skillSizeMultiplier);
            pincerAttack2.skillDamageCollider.skillID = skillID;
        }
    }

    void CanAttack()
    {
        canAttack = true;
    }

    /// <summary>
    /// Ends the current attack and starts the pause that Update counts before the next target
    /// search.
    /// </summary>
    void AttackFinished()
    {
        isBetweenAttacks = true;
        isAttacking = false;
    }

}
