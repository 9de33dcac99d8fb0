/*
 * Moves a projectile straight along its right axis until it first strikes an enemy, then hops
 * between enemies near the last one struck, dealing damage at each. The first hit arrives through
 * the trigger callback, and later hits are found in FixedUpdate when the projectile reaches its
 * target. Both paths run the same crit roll, status attempt and damage call, then
 * ChooseNextTarget, which picks a random nearby enemy and counts a bounce. DefineParameters sets
 * damage and the bounce limit. Update destroys the projectile when the first throw times out or
 * the current target disappears.
 */
using System.Collections.Generic;
using UnityEngine;

public class BouncingBallProjectile : SkillDamageCollider
{
    public Collider2D damageCollider;
    public float speed;
    public float timeBeforeDisappear = 1.2f;
    public float radiusToCheckNextTarget = 4f;

    /// <summary>
    /// Upper limit on hops; with 0 the projectile is destroyed right after its first hit.
    /// </summary>
    private int bouncingTimes;
    private int currentTimesBounced;
    /// <summary>
    /// Instance ID of the transform last damaged; meeting it again destroys the projectile, so no
    /// enemy is struck twice in a row.
    /// </summary>
    private int lastTargetHitID;
    private Transform nextTarget;
    private float elapsedTime;

    /// <summary> Define variables </summary>    
    public void DefineParameters(int _damage, float knockback, float _critChance, int _bouncingTimes)
    {
        SetAttributes(_damage, knockback, _critChance, true);
        bouncingTimes = _bouncingTimes;
    }

    /// <summary> Triggers each frame </summary>
    void Update()
    {
        // Zero bounces means the initial throw is still in flight, so only then does the lifetime
        // timer run; once bouncing, the projectile lives as long as its target exists.
        if (currentTimesBounced == 0)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > timeBeforeDisappear)
            {
                Destroy(gameObject);
            }
        }
        else 
        {
            if (nextTarget == null)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary> Trigger each physics update call </summary>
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

    /// <summary> Projectile will move on initial throw </summary>
    private void InitialMovement()
    {
        transform.position += transform.right * speed * Time.fixedDeltaTime;
    }

    /// <summary> Projectile will move to the other targets </summary>
    private void BounceToNextTarget()
    {
        if (nextTarget != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, nextTarget.position, speed * Time.fixedDeltaTime);

            // damageCollider is switched off after a hit, so later hits are detected here by
            // closeness to the target rather than by the trigger.
            if (Vector2.Distance(transform.position, nextTarget.position) < 0.01f)
            {
                CollideWithNextTarget();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary> Checks if the projectile collider triggered something </summary>
    /// <param name="collision"> Collided object </param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemyComponent = collision.GetComponent<Enemy>();

            // A repeat contact with the last enemy struck ends the projectile instead of damaging
            // that enemy again.
            if (enemyComponent.transform.GetInstanceID() == lastTargetHitID)
            {
                Destroy(gameObject);
                return;
            }

            lastTargetHitID = enemyComponent.transform.GetInstanceID();

            // A chance of exactly 1 or 0 skips the roll; otherwise, with 0.25, a roll below 0.25
            // is a crit.
            bool crit = false;
            if (critChance == 1)
            {
                crit = true;
            }
            else if (critChance == 0)
            {
                crit = false;
            }
            else if (Random.Range(0.0f, 1.0f) < critChance)
            {
                crit = true;
            }

            // Status effect
            TryToApplyStatus(enemyComponent);

            // Hit effect
            enemyComponent.DoDamageToEnemy(damage, knockbackStrength, transform.position, crit, weaponHitEffect, shouldHitEffectRotate, skillID);
            
            // Deactivate projectile collider 
            damageCollider.enabled = false;
            ChooseNextTarget(enemyComponent.transform);
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }

    /// <summary> Collider2D flow to the next target </summary>
    private void CollideWithNextTarget()
    {
        Enemy enemyComponent = nextTarget.GetComponent<Enemy>();

        if (enemyComponent.transform.GetInstanceID() == lastTargetHitID)
        {
            Destroy(gameObject);
            return;
        }

        lastTargetHitID = enemyComponent.transform.GetInstanceID();

        bool crit = false;
        if (critChance == 1)
        {
            crit = true;
        }
        else if (critChance == 0)
        {
            crit = false;
        }
        else if (Random.Range(0.0f, 1.0f) < critChance)
        {
            crit = true;
        }

        // Status effect
        TryToApplyStatus(enemyComponent);

        // Hit effect
        enemyComponent.DoDamageToEnemy(damage, knockbackStrength, transform.position, crit, weaponHitEffect, shouldHitEffectRotate, skillID);

        // Deactivate projectile collider 
        damageCollider.enabled = false;
        ChooseNextTarget(enemyComponent.transform);
    }

    /// <summary> Choose a next target to bounce to </summary>
    /// <param name="enemyTransform"> Enemy transform to get the position and instance ID </param>
    private void ChooseNextTarget(Transform enemyTransform)
    {
        // With bouncingTimes 3, hits one to three each pick a target and raise the count to 1, 2
        // and 3; the fourth hit fails this test and destroys the projectile, giving four hits in
        // all.
        if (currentTimesBounced < bouncingTimes)
        {
            // The search is centred on the enemy just hit, not on the projectile, and covers the
            // Enemy, EnemyBoss and FieldEvent layers.
            Collider2D[] nextEnemies = Physics2D.OverlapCircleAll(enemyTransform.position, radiusToCheckNextTarget, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));
            List<Transform> listOfValidTargets = new List<Transform>();

            for (int i = 0; i < nextEnemies.Length; i++)
            {
                // Colliders without an Enemy component, and the enemy just struck, are left out of
                // the candidates.
                if (nextEnemies[i].GetComponent<Enemy>() == null)
                {
                    continue;
                }

                if (nextEnemies[i].transform.GetInstanceID() == enemyTransform.GetInstanceID()) 
                {
                    continue;
                }

                listOfValidTargets.Add(nextEnemies[i].transform);
            }

            if (listOfValidTargets.Count > 0)
            {
                Vector3 actualPosition = enemyTransform.position;

                // The int overload of Random.Range excludes its upper bound, so the index always
                // falls inside the list.
                int indexToPickTarget = Random.Range(0, listOfValidTargets.Count);

                nextTarget = listOfValidTargets[indexToPickTarget];

                Vector3 difference = nextTarget.position - actualPosition;
                // Turns the projectile to face along the line from the enemy just hit to the new
                // target, converting the atan2 result from radians to degrees about the z axis.
                transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(difference.y, difference.x) * 180 / Mathf.PI);

                currentTimesBounced++;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
