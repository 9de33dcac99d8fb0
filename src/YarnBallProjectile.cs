/*
 * Bouncing yarn projectile. It first flies straight along its right axis, and the first enemy it
 * touches is hit through OnTriggerEnter2D. The trigger collider is then switched off, and
 * FixedUpdate moves the projectile toward a randomly chosen nearby enemy, hitting each one through
 * CollideWithNextTarget. After each hit, ChooseNextTarget either picks the next target and counts
 * a bounce or ends the projectile, exploding at the end of the path when that is enabled.
 * DefineParameters must be called right after spawning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class YarnBallProjectile : WeaponDamageCollider
{
    public GameObject explosionPrefab;
    public GameObject shadowExplosionPrefab;
    public float timeBeforeDisappear = 1.2f;
    public Collider2D damageCollider;

    private float speed;
    private int bouncingTimes;
    private int currentTimesBounced = 0;
    private float radiusToCheckNextTarget;
    private int lastTargetHitID;
    private Transform nextTarget;
    private float elapsedTime;
    private bool damageReducesEveryBounce;
    private bool isExplosionActivated;
    private bool damageIncreasesEveryBounce;
    /// <summary>
    /// Starting damage is kept so that the per-bounce increase is always a share of the original
    /// damage, not of the current one.
    /// </summary>
    private int baseDamage;
    private float explosionSizeMultiplier = 1;
    private bool isShadowYarn;
    private float shadowYarnDamageBonus;
    private float maxDamageIncreaseBonus;
    /// <summary>
    /// Running total of bonus fractions added so far, compared with maxDamageIncreaseBonus to cap
    /// the ramp.
    /// </summary>
    private float currentDamageBonusAdded = 0;
    private float damageBonusPerBounce;

    public void DefineParameters(float _speed, int _damage, float knockback, float _critChance, GameObject _weaponHitEffect, bool _shouldHitEffectRotate, int _bouncingTimes,
        float _radiusToCheckNextTarget, bool _damageReducesEveryHit, bool _isExplosionActivated, bool _damageIncreasesEveryBounce, float _explosionSizeMultiplier, 
        bool _isShadowYarn, float _shadowYarnDamageBonus, float _damageBonusPerBounce, float _maxDamageIncreaseBonus)
    {
        SetAttributes(_damage, knockback, _critChance, _weaponHitEffect, _shouldHitEffectRotate);

        bouncingTimes = _bouncingTimes;
        radiusToCheckNextTarget = _radiusToCheckNextTarget;
        speed = _speed; 
        isExplosionActivated = _isExplosionActivated;

        damageReducesEveryBounce = _damageReducesEveryHit;
        damageIncreasesEveryBounce = _damageIncreasesEveryBounce;
        baseDamage = _damage;
        explosionSizeMultiplier = _explosionSizeMultiplier;

        isShadowYarn = _isShadowYarn;
        shadowYarnDamageBonus = _shadowYarnDamageBonus;

        damageBonusPerBounce = _damageBonusPerBounce;
        maxDamageIncreaseBonus = _maxDamageIncreaseBonus;
    }

    /// <summary>
    /// Before the first bounce, the projectile expires after timeBeforeDisappear seconds. Once it
    /// is bouncing, it is removed as soon as its target no longer exists.
    /// </summary>
    void Update()
    {
        if (currentTimesBounced == 0)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > timeBeforeDisappear)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (nextTarget == null)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void FixedUpdate()
    {
        if (currentTimesBounced == 0)
        {
            InitialMovement();
        }
        else
        {
            BounceToNextTarget();
        }
    }

    private void InitialMovement()
    {
        transform.position += speed * Time.fixedDeltaTime * transform.right;
    }

    /// <summary>
    /// Moves speed times fixedDeltaTime per physics step toward the current target.
    /// </summary>
    private void BounceToNextTarget()
    {
        if (nextTarget != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, nextTarget.position, speed * Time.fixedDeltaTime);

            // A hit registers within 0.01 units of the target, which MoveTowards reaches exactly
            // once the step covers the remaining distance.
            if (Vector2.Distance(transform.position, nextTarget.position) < 0.01f)
            {
                CollideWithNextTarget();
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy _enemy = collision.GetComponent<Enemy>();

            //This is a very random fix, but for some reason it is sometimes inflicting damage on the same enemy we passed through before
            if (_enemy.transform.GetInstanceID() == lastTargetHitID)
            {
                Destroy(this.gameObject);
                return;
            }
            else
            {
                lastTargetHitID = _enemy.transform.GetInstanceID();
            }

            bool isCriticalHit;

            // Chances of exactly 1 or 0 skip the roll. Otherwise a roll in [0, 1] below critChance
            // is a crit.
            if (critChance == 1)
            {
                isCriticalHit = true;
            }
            else if (critChance == 0)
            {
                isCriticalHit = false;
            }
            else
            {
                float _rolledChance = UnityEngine.Random.Range(0f, 1f);

                if (_rolledChance < critChance)
                {
                    isCriticalHit = true;
                }
                else
                {
                    isCriticalHit = false;
                }
            }

            TryToApplyStatus(_enemy);

            _enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, isCriticalHit, weaponHitEffect, shouldHitEffectRotate);

            TryToApplyStatusAfterDamage(_enemy);

            // With the trigger disabled, later hits come only from CollideWithNextTarget during
            // the bounce phase.
            damageCollider.enabled = false;

            ChooseNextTarget(_enemy.transform);

            // Halving uses integer division with a floor of 1, e.g. 10 gives 5, 2, 1, 1 on later
            // hits.
            if (damageReducesEveryBounce)
            {
                int _enemyHitDamage = damage / 2;

                if (_enemyHitDamage < 1)
                {
                    _enemyHitDamage = 1;
                }

                damage = _enemyHitDamage;
            }

            // Halving runs before the ramp, so both can apply to the same hit. Example: base 20 at
            // 0.15 per bounce adds ceil(3) = 3 after each hit, until the summed fractions reach
            // the cap.
            if (damageIncreasesEveryBounce && currentDamageBonusAdded < maxDamageIncreaseBonus)
            {
                int _enemyHitDamage = damage + Mathf.CeilToInt(baseDamage * damageBonusPerBounce);

                currentDamageBonusAdded += damageBonusPerBounce;

                damage = _enemyHitDamage;
            }
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }

    private void CollideWithNextTarget()
    {
        Enemy _enemy = nextTarget.GetComponent<Enemy>();

        //This is a very random fix, but for some reason it is sometimes inflicting damage on the same enemy we passed through before
        if (_enemy.transform.GetInstanceID() == lastTargetHitID)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            lastTargetHitID = _enemy.transform.GetInstanceID();
        }

        bool isCriticalHit;

        if (critChance == 1)
        {
            isCriticalHit = true;
        }
        else if (critChance == 0)
        {
            isCriticalHit = false;
        }
        else
        {
            float _rolledChance = UnityEngine.Random.Range(0f, 1f);

            if (_rolledChance < critChance)
            {
                isCriticalHit = true;
            }
            else
            {
                isCriticalHit = false;
            }
        }

        TryToApplyStatus(_enemy);

        _enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, isCriticalHit, weaponHitEffect, shouldHitEffectRotate);

        damageCollider.enabled = false;

        // The search for the next target is centred on the enemy just hit, not on the projectile.
        ChooseNextTarget(_enemy.transform);

        if (damageReducesEveryBounce)
        {
            int _enemyHitDamage = damage / 2;

            if (_enemyHitDamage < 1)
            {
                _enemyHitDamage = 1;
            }

            damage = _enemyHitDamage;
        }

        if (damageIncreasesEveryBounce && currentDamageBonusAdded < maxDamageIncreaseBonus)
        {
            int _enemyHitDamage = damage + Mathf.CeilToInt(baseDamage * damageBonusPerBounce);

            currentDamageBonusAdded += damageBonusPerBounce;

            damage = _enemyHitDamage;
        }
    }

    /// <summary>
    /// Every hit ends here. While currentTimesBounced is below bouncingTimes, a new target is
    /// chosen and the count rises, so a bouncingTimes of 1 allows the first hit plus one bounce.
    /// </summary>
    private void ChooseNextTarget(Transform enemyTransform)
    {
        if (currentTimesBounced < bouncingTimes)
        {
            Collider2D[] _nearbyColliders = Physics2D.OverlapCircleAll(enemyTransform.position, radiusToCheckNextTarget,
                LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));

            List<Transform> _potentialTargets = new List<Transform>();

            for (int i = 0; i < _nearbyColliders.Length; i++)
            {
                // Only colliders with an Enemy component count, and the enemy just hit is
                // excluded.
                if (_nearbyColliders[i].GetComponent<Enemy>() != null && _nearbyColliders[i].transform.GetInstanceID() != enemyTransform.GetInstanceID())
                {
                    _potentialTargets.Add(_nearbyColliders[i].transform);
                }
            }

            if (_potentialTargets.Count > 0)
            {
                //Set Direction towards next target
                Vector3 _currentPosition = enemyTransform.position;

                // Targets are picked uniformly at random among those in range, not by distance.
                int _rolledTargetIndex = UnityEngine.Random.Range(0, _potentialTargets.Count);

                nextTarget = _potentialTargets[_rolledTargetIndex];

                Vector3 disToNextTarget = nextTarget.position - _currentPosition;

                float fireAngle = Mathf.Atan2(disToNextTarget.y, disToNextTarget.x);

                transform.eulerAngles = new Vector3(0, 0, fireAngle * 180 / Mathf.PI);

                //Increase Bounce Count
                currentTimesBounced++;
            }
            else
            {
                // With no target in range, the projectile ends without exploding; the explosion
                // happens only when the bounce limit is reached.
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (isExplosionActivated)
            {
                ExplodeYarn(0);
            }

            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Explosion damage is the current damage plus ceil(damage * extraDamageMultiplier), and the
    /// shadow version also adds ceil(damage * shadowYarnDamageBonus). For example, damage 10, bonus
    /// 0.5 and multiplier 0 give 15. Only the normal explosion is scaled by
    /// explosionSizeMultiplier.
    /// </summary>
    public void ExplodeYarn(float extraDamageMultiplier)
    {
        if (isShadowYarn)
        {
            Instantiate(shadowExplosionPrefab, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>().
                SetAttributes(damage + Mathf.CeilToInt(damage * shadowYarnDamageBonus) + Mathf.CeilToInt(damage * extraDamageMultiplier), 
                knockbackStrength, critChance, weaponHitEffect);
        }
        else
        {
            SkillDamageCollider _skillDamageCollider = Instantiate(explosionPrefab, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();

            _skillDamageCollider.SetAttributes(damage + Mathf.CeilToInt(damage * extraDamageMultiplier), knockbackStrength, critChance, weaponHitEffect);

            _skillDamageCollider.transform.localScale *= explosionSizeMultiplier;
        }
    }

}
