/*
 * Runs a pedestal that serves as a damage proxy for CroakingPeak. When switched on it plays its
 * own and its power line's on animations, enables its collider and attacks each frame through its
 * attack manager. Hits on it are scaled by status and critical bonuses, then forwarded to the
 * peak's IncreaseDamageTaken.
 */
using UnityEngine;

public class CroakingPeakPedestal : Enemy
{
    public Animator powerLineAnimator;
    public CroakingPeak croakingPeak;
    public GameObject mudRing;
    public Collider2D myCollider;
    private EnemyAttackManager enemyAttackManager;
    /// <summary>
    /// Set only by TogglePedestal; it decides whether Update requests attacks.
    /// </summary>
    private bool isActivated;

    void Awake () {
        InitializeEnemy();
        enemyAttackManager = GetComponent<EnemyAttackManager>();
        enemyAttackManager.Initialize(enemyStatus, animator, rigidBody);
    }

    void Start () {
        
    }
	
    void Update () {
        ProcessHurt();
        ProcessWait();
        enemyAttackManager.CheckAttackCooldown();

        // An attack is requested every frame while active, after the cooldown check.
        if (isActivated) {
            enemyAttackManager.HandleEnemyAttack("Attack");
        }
	}

    private void AttackFinished() {
        animator.Play("Idle");
        enemyAttackManager.FinishedAttacking();
    }

    public void TogglePedestal(bool _isActivated) {
        if (_isActivated) {
            powerLineAnimator.Play("TurnOn");
            animator.Play("TurnOn");
            myCollider.enabled = true;
        }
        else {
            // Off animations play only if the pedestal was on, so switching off every pedestal
            // does not replay TurnOff on idle ones.
            if (isActivated) {
                powerLineAnimator.Play("TurnOff");
                animator.Play("TurnOff");
                myCollider.enabled = false;
            }
        }
        isActivated = _isActivated;
    }

    public void ActivateMudRing() {
        mudRing.SetActive(true);
    }

    public override void DoDamageToEnemy (int damage, float knockbackStrength, Vector2 _damageOriginPosition, bool isCritical, GameObject weaponHitEffect, bool shouldHitEffectRotate, int skillID = -1, bool shouldNotRemoveDamageDebuffs = false, bool shouldNotDisplayDamageNumber = false) {
        if (enemyStatus.isDead) {
            return;
        }
        damageOriginPosition = _damageOriginPosition;
        bool damageCamefromRight = false;
        if (damageOriginPosition.x > transform.position.x) {
            damageCamefromRight = true;
        }
        lastDamageCameFromRight = damageCamefromRight;
        // Bonus is proportional: 20 damage with a 0.25 bonus becomes 25, and a critical hit makes
        // it 75.
        damage += Mathf.RoundToInt(damage * statusEffectManager.GetDamageReceivedBonus());
        knockbackReceived = knockbackStrength;
        if (weaponHitEffect != null) {
            hitEffect = weaponHitEffect;
            if (!shouldNotRemoveDamageDebuffs) {
                statusEffectManager.RemoveStatusEffectAfterDamage();
            }
            if (!shouldNotDisplayDamageNumber) {
                displayDamageNumber = true;
            }
            else {
                displayDamageNumber = false;
            }
        }
        damageWasCritical = isCritical;
        if (isCritical) {
            FoodSystemManager.instance.ReactToCriticalHit(this);
            StageManager.instance.stageStatsManager.IncreaseCriticalHitsDealt(1);
            damageReceived = damage * 3;
            StageStatsManager.instance.IncreaseDamageDealt(skillID, damage * 3);
        }
        else {
            damageReceived = damage;
            StageStatsManager.instance.IncreaseDamageDealt(skillID, damage);
        }
        // Receives the amount before critical tripling.
        FoodSystemManager.instance.ReactToDamageDealtToEnemy(damage, isCritical);
        shouldProcessDamage = true;
        // The peak's shared health is reduced here, which can trigger its death and the target
        // switch.
        croakingPeak.IncreaseDamageTaken(damageReceived);
    }

    /// <summary>
    /// Does nothing, so ProcessDeath on the peak leaves pedestals in place.
    /// </summary>
    public override void ProcessStageEndDeath () {
        return;
    }
}
