/*
 * Drives a summoned turret that, once canAttack is set, repeatedly looks for enemies within
 * skillRange of a point 0.16 units above it and starts its Attack animation. AttackFinished ends
 * an attack and starts a wait of damageInterval seconds before the next search, and after
 * attackAmount attacks the turret plays Vanish. ShootLaserAttack fires up to three lasers at the
 * farthest enemies in range. IncreaseEnemiesDefeated heals the player one point for every
 * enemiesNeededForHealing calls. DefineParameters must supply these values before attacks begin.
 */
using System.Linq;
using UnityEngine;

public class EvilEyeTurret : MonoBehaviour
{
    public Animator animator;
    public Transform laserOriginPoint;
    public GameObject laserAttackPrefab;
    public SoundEffectsManager soundEffectsManager;

    private int attackAmount = 1;
    private float skillRange;
    private float damageInterval;
    private int damage;
    private float critChance;
    private int enemiesNeededForHealing;

    private bool canAttack = false;
    private bool isAttacking = false;
    private bool isBetweenAttacks = false;
    private Transform targetEnemy;
    private Collider2D[] enemiesInRange;

    private int currentAttacksDone = 0;
    private int currentEnemiesDefeated = 0;
    private float currentDamageElapsedTime = 0;

    public void DefineParameters(int _damage, float _critChance, int _attackAmount, float _damageInterval, float _skillRange, int _enemiesNeededForHealing)
    {
        damage = _damage;
        critChance = _critChance;
        attackAmount = _attackAmount;
        damageInterval = _damageInterval;
        skillRange = _skillRange;
        enemiesNeededForHealing = _enemiesNeededForHealing;
    }

    private void Update()
    {
        if (canAttack)
        {
            if (currentAttacksDone < attackAmount)
            {
                if (!isBetweenAttacks)
                {
                    if (!isAttacking)
                    {
                        enemiesInRange = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y + 0.16f), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss"));

                        // An attack is counted as soon as it starts. If no enemy is in range, the
                        // search repeats next frame without counting.
                        if (enemiesInRange.Length > 0)
                        {
                            isAttacking = true;

                            currentAttacksDone++;

                            // The int overload of Random.Range excludes its maximum, so the index
                            // is always valid.
                            int chosenEnemyIndex = Random.Range(0, enemiesInRange.Length);

                            targetEnemy = enemiesInRange[chosenEnemyIndex].transform;

                            animator.Play("Attack", 0, 0f);
                        }
                    }
                }
                else
                {
                    // The next search runs only after this interval passes.
                    currentDamageElapsedTime += Time.deltaTime;

                    if (currentDamageElapsedTime > damageInterval)
                    {
                        currentDamageElapsedTime = 0f;
                        isBetweenAttacks = false;
                    }
                }
            }
            else if (!isAttacking)
            {
                // Reached only after the last attack has finished, because isAttacking stays true
                // until AttackFinished clears it.
                animator.Play("Vanish");
            }
        }
    }

    private void ShootLaserAttack()
    {
        int maxTargets = 3;
        int targetsShot = 0;

        enemiesInRange = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y + 0.16f), skillRange, LayerMask.GetMask("Enemy", "EnemyBoss"));

        // Sorted nearest first, but the loop below walks from the end, so the farthest enemies are
        // shot. With enemies at distances 1 to 5, it hits 5, 4 and 3.
        enemiesInRange = enemiesInRange.OrderBy(d => (d.transform.position - transform.position).sqrMagnitude).ToArray();

        for (int i = enemiesInRange.Length - 1; i >= 0; i--)
        {
            targetEnemy = enemiesInRange[i].GetComponent<Enemy>().transform;

            if (targetEnemy != null)
            {
                LaserShotAttack laserShotAttack = Instantiate(laserAttackPrefab, laserOriginPoint.position, Quaternion.identity).GetComponent<LaserShotAttack>();

                laserShotAttack.DefineOriginPoint(laserOriginPoint, 0f);
                laserShotAttack.DefineConnectingPoint(targetEnemy.transform, 0);
                laserShotAttack.DefineParameters(damage, critChance);
                // Laser colliders carry skillID -2 instead of a skill's ID.
                laserShotAttack.skillDamageCollider.skillID = -2;

                soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligmic/Laser");

                targetsShot++;
                if (targetsShot >= maxTargets)
                    break;
            }
        }
    }

    private void CanAttack()
    {
        canAttack = true;
    }

    private void AttackFinished()
    {
        // Clearing isAttacking and setting isBetweenAttacks hands Update over to the interval
        // wait.
        isBetweenAttacks = true;
        isAttacking = false;
    }

    public void IncreaseEnemiesDefeated()
    {
        currentEnemiesDefeated++;

        // With enemiesNeededForHealing at 4, the player heals on the 4th call, the 8th and so on,
        // since the counter restarts at zero after each heal.
        if (currentEnemiesDefeated >= enemiesNeededForHealing)
        {
            currentEnemiesDefeated = 0;

            StageManager.instance.player.HealCharacter(1);
        }
    }
}
