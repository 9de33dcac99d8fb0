/*
 * An armadillo enemy that stays idle until a target enters its alert radius, then rolls
 * horizontally away from that target for a fixed time. Update starts and times each roll, and
 * FixedUpdate pushes the body while a roll lasts. Both share isRolling, which CheckAnimation also
 * reads to choose the Roll or Idle clip. A stun or immobilization ends a roll at the next physics
 * step.
 */
using UnityEngine;

public class ArmadilloFieldEvent : FieldEvent
{
    /// <summary>
    /// Length of a roll in seconds, counted by elapsedTime in Update; with 7, a roll ends on the
    /// first frame whose accumulated time passes 7.
    /// </summary>
    private float rollingDuration = 7f;

    public AlertRadiusCollider alertRadius;

    bool isAlerted;
    bool isRolling;
    float elapsedTime;
    /// <summary>
    /// True when the target was to the right when the roll began, so the armadillo rolls left, away
    /// from it.
    /// </summary>
    bool shouldRollLeft;

    void Awake()
    {
        InitializeEnemy();
    }

    protected override void CheckAnimation()
    {
        if (isRolling)
        {
            animator.Play("Roll");
        }
        else
        {
            animator.Play("Idle");
        }
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();

        CheckAnimation();

        if (!isRolling)
        {
            if (alertRadius.GetTarget() != null)
            {
                isAlerted = true;
            }
            else
            {
                isAlerted = false;
            }

            if (isAlerted)
            {
                // The direction is fixed once per roll, because the target's position is read only
                // here and not while rolling.
                if (alertRadius.GetTarget().position.x > transform.position.x)
                {
                    shouldRollLeft = true;
                }
                else
                {
                    shouldRollLeft = false;
                }

                isRolling = true;
            }
        }
        else
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > rollingDuration)
            {
                elapsedTime = 0f;
                isRolling = false;
            }
        }
    }

    private void FixedUpdate()
    {
        
        if (isRolling)
        {
            if (enemyStatus.isStunned || enemyStatus.isImmobilized)
            {
                isRolling = false;
                return;
            }

            if (shouldRollLeft)
            {
                // Negating the absolute x scale mirrors the sprite to face left whatever its
                // current facing; z is forced to 1.
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1f);
                rigidBody.AddForce(Vector3.left * currentEnemyStats.movingSpeed);

                // Caps speed at movingSpeed by comparing squared values, which avoids a square
                // root; with speed 5 and velocity (6, 0), 36 > 25, so velocity becomes (5, 0).
                if (rigidBody.velocity.sqrMagnitude > currentEnemyStats.movingSpeed * currentEnemyStats.movingSpeed)
                {
                    rigidBody.velocity = rigidBody.velocity.normalized * currentEnemyStats.movingSpeed;
                }
            }
            else
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1f);
                rigidBody.AddForce(Vector3.right * currentEnemyStats.movingSpeed);

                if (rigidBody.velocity.sqrMagnitude > currentEnemyStats.movingSpeed * currentEnemyStats.movingSpeed)
                {
                    rigidBody.velocity = rigidBody.velocity.normalized * currentEnemyStats.movingSpeed;
                }
            }

            
        }
    }
}
