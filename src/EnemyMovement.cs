/*
 * Steers an enemy with physics forces, either toward the player (Move) or toward a point set by
 * DefineDestination (MoveToDestination). Both are meant to be called every physics step and share
 * the same gates, facing flip, whisker-based crowd avoidance and speed cap. MoveToDestination also
 * raises a flag once the enemy is within 0.1 units of the point. The shared EnemyStatus flags from
 * other components can stop movement entirely, and Initialize must run first to supply the
 * Rigidbody2D and the stats.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    /// <summary>
    /// Avoidance raycasts run at most once per avoidanceCheckDelay (0.1 s). On the other frames the
    /// enemy is pushed straight at its goal.
    /// </summary>
    private float avoidanceElapsedTime = 0.0f;

    public bool isAvoidanceActivated = true;

    /// <summary>
    /// Ray length for the three avoidance probes, in world units.
    /// </summary>
    private float avoidanceLength = 0.5f;
    /// <summary>
    /// How much each probe that hits pulls the direction away.
    /// </summary>
    private float avoidanceStrength = 0.9f;

    private float avoidanceCheckDelay = 0.1f;

    protected Rigidbody2D rigidBody;

    protected EnemyStats enemyStats;
    protected EnemyStatus enemyStatus;

    protected Vector2 currentVelocity;

    protected int frameCount;

    protected Vector3 currentDestination;
    protected bool reachedCurrentDestination;

    public void Initialize(EnemyStats stats, EnemyStatus status)
    {
        rigidBody = GetComponent<Rigidbody2D>();
        enemyStats = stats;
        enemyStatus = status;
    }

    /// <summary>
    /// Pushes the enemy toward the player's current position. Hurt, dead, waiting, stunned or
    /// immobilized enemies get no force this frame, but any existing velocity is left as it is.
    /// </summary>
    public void Move()
    {
        // Game is paused dont move
        if (StageManager.instance.isGamePaused)
        {
            return;
        }

        if (enemyStatus.isHurt || enemyStatus.isDead || enemyStatus.isWaiting || enemyStatus.isStunned || enemyStatus.isImmobilized)
        {
            return;
        }

        Vector3 direction = (StageManager.instance.player.transform.position - transform.position).normalized;

        // Faces the body toward the player. A direction with x equal to 0 falls to the left-facing
        // branch.
        if (direction.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
        }

        if (isAvoidanceActivated)
        {
            avoidanceElapsedTime += Time.deltaTime;

            if (avoidanceElapsedTime > avoidanceCheckDelay)
            {
                avoidanceElapsedTime = 0.0f;

                // The whiskers are the heading rotated by +45 and -45 degrees with the 2D rotation
                // formula. For a heading of (1, 0), the left whisker is about (0.71, 0.71) and the
                // right one about (0.71, -0.71).
                Vector3 leftWhisker = new Vector3(direction.x * Mathf.Cos(45 * Mathf.Deg2Rad) - Mathf.Sin(45 * Mathf.Deg2Rad) * direction.y,
                                                  direction.x * Mathf.Sin(45 * Mathf.Deg2Rad) + Mathf.Cos(45 * Mathf.Deg2Rad) * direction.y, direction.z);
                Vector3 rightWhisker = new Vector3(direction.x * Mathf.Cos(-45 * Mathf.Deg2Rad) - Mathf.Sin(-45 * Mathf.Deg2Rad) * direction.y,
                                                   direction.x * Mathf.Sin(-45 * Mathf.Deg2Rad) + Mathf.Cos(-45 * Mathf.Deg2Rad) * direction.y, direction.z);

                // Bosses, flying enemies and ground enemies each probe only their own crowd layer,
                // so they avoid only their own kind.
                int layerMask;

                if (enemyStats.isBoss)
                {
                    layerMask = LayerMask.GetMask("BossCrowdCollision");
                }
                else if (enemyStats.isFlyingEnemy)
                {
                    layerMask = LayerMask.GetMask("FlyingCrowdCollision");
                }
                else
                {
                    layerMask = LayerMask.GetMask("CrowdCollision");
                }
                
                RaycastHit2D middleCast = Physics2D.Raycast(transform.position, direction, avoidanceLength, layerMask);
                RaycastHit2D leftCast = Physics2D.Raycast(transform.position, leftWhisker, avoidanceLength, layerMask);
                RaycastHit2D rightCast = Physics2D.Raycast(transform.position, rightWhisker, avoidanceLength, layerMask);

                if (middleCast.collider != null)
                {
                    // Check if this object isnt colliding with itself
                    if (middleCast.transform != transform)
                    {
                        // A blocked middle probe leaves 0.1 of the heading. For example, (1, 0)
                        // becomes (0.1, 0), so the enemy slows instead of pushing into the crowd.
                        direction += -direction * avoidanceStrength;
                    }
                }

                if (leftCast.collider != null)
                {
                    // Check if this object isnt colliding with itself
                    if (leftCast.transform != transform)
                    {
                        // Each whisker hit adds a push opposite that whisker. With a heading of
                        // (1, 0) and the left whisker blocked, the direction becomes about (0.36,
                        // -0.64), steering right.
                        direction += -leftWhisker.normalized * avoidanceStrength;
                    }
                }

                if (rightCast.collider != null)
                {
                    // Check if this object isnt colliding with itself
                    if (rightCast.transform != transform)
                    {
                        direction += -rightWhisker * avoidanceStrength;
                    }
                }
            }
        }

        // The force scales with movingSpeed, and the velocity is then capped at movingSpeed. For
        // example, with speed 3, any velocity whose squared length exceeds 9 is rescaled to length
        // 3.
        rigidBody.AddForce(direction * enemyStats.movingSpeed);

        if (rigidBody.velocity.sqrMagnitude > enemyStats.movingSpeed * enemyStats.movingSpeed)
        {
            rigidBody.velocity = rigidBody.velocity.normalized * enemyStats.movingSpeed;
        }
    }

    /// <summary>
    /// Clears the arrival flag, so HasReachedCurrentDestination reads false until MoveToDestination
    /// gets close to the new point.
    /// </summary>
    public void DefineDestination(Vector3 destination)
    {
        reachedCurrentDestination = false;
        currentDestination = destination;
    }

    /// <summary>
    /// Same steering as Move, but aimed at currentDestination. If the gates stop it, the arrival
    /// check is skipped too, so the flag cannot change while the enemy is hurt, waiting or
    /// immobilized.
    /// </summary>
    public void MoveToDestination()
    {
        // Game is paused dont move
        if (StageManager.instance.isGamePaused)
        {
            return;
        }

        if (enemyStatus.isHurt || enemyStatus.isDead || enemyStatus.isWaiting || enemyStatus.isStunned || enemyStatus.isImmobilized)
        {
            return;
        }

        Vector3 direction = (currentDestination - transform.position).normalized;

        if (direction.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
        }

        if (isAvoidanceActivated)
        {
            avoidanceElapsedTime += Time.deltaTime;

            if (avoidanceElapsedTime > avoidanceCheckDelay)
            {
                avoidanceElapsedTime = 0.0f;

                Vector3 leftWhisker = new Vector3(direction.x * Mathf.Cos(45 * Mathf.Deg2Rad) - Mathf.Sin(45 * Mathf.Deg2Rad) * direction.y,
                                                  direction.x * Mathf.Sin(45 * Mathf.Deg2Rad) + Mathf.Cos(45 * Mathf.Deg2Rad) * direction.y, direction.z);
                Vector3 rightWhisker = new Vector3(direction.x * Mathf.Cos(-45 * Mathf.Deg2Rad) - Mathf.Sin(-45 * Mathf.Deg2Rad) * direction.y,
                                                   direction.x * Mathf.Sin(-45 * Mathf.Deg2Rad) + Mathf.Cos(-45 * Mathf.Deg2Rad) * direction.y, direction.z);

                int layerMask;

                if (enemyStats.isBoss)
                {
                    layerMask = LayerMask.GetMask("BossCrowdCollision");
                }
                else if (enemyStats.isFlyingEnemy)
                {
                    layerMask = LayerMask.GetMask("FlyingCrowdCollision");
                }
                else
                {
                    layerMask = LayerMask.GetMask("CrowdCollision");
                }

                RaycastHit2D middleCast = Physics2D.Raycast(transform.position, direction, avoidanceLength, layerMask);
                RaycastHit2D leftCast = Physics2D.Raycast(transform.position, leftWhisker, avoidanceLength, layerMask);
                RaycastHit2D rightCast = Physics2D.Raycast(transform.position, rightWhisker, avoidanceLength, layerMask);

                if (middleCast.collider != null)
                {
                    // Check if this object isnt colliding with itself
                    if (middleCast.transform != transform)
                    {
                        direction += -direction * avoidanceStrength;
                    }
                }

                if (leftCast.collider != null)
                {
                    // Check if this object isnt colliding with itself
                    if (leftCast.transform != transform)
                    {
                        direction += -leftWhisker.normalized * avoidanceStrength;
                    }
                }

                if (rightCast.collider != null)
                {
                    // Check if this object isnt colliding with itself
                    if (rightCast.transform != transform)
                    {
                        direction += -rightWhisker * avoidanceStrength;
                    }
                }
            }
        }

        rigidBody.AddForce(direction * enemyStats.movingSpeed);

        if (rigidBody.velocity.sqrMagnitude > enemyStats.movingSpeed * enemyStats.movingSpeed)
        {
            rigidBody.velocity = rigidBody.velocity.normalized * enemyStats.movingSpeed;
        }

        // The distance is checked after this frame's force is applied, using only x and y. The
        // flag stays set until DefineDestination is called again.
        if(Vector2.Distance(transform.position, currentDestination) < 0.1f)
        {
            reachedCurrentDestination = true;
        }

    }

    public bool HasReachedCurrentDestination()
    {
        return reachedCurrentDestination;
    }
}
