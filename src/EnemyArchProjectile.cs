/*
 * Base arcing projectile. DefineProjectileDestination computes a constant velocity that covers the
 * flight in thrownDuration, then detaches and places the landing indicator. FixedUpdate then moves
 * the projectile while growing circleArea from zero to its authored scale, and snaps it onto the
 * destination when time runs out. Trigger contacts damage the player and, when enabled, enemies.
 */
using UnityEngine;

public class EnemyArchProjectile : EnemyProjectile
{
    public GameObject destinationIndicator;

    public Transform circleArea;
    public float thrownDuration;

    protected bool isGoingToDestination;
    protected float elapsedThrownTime;
    protected Vector2 startPosition;
    protected Vector2 flyingSpeed;

    public override void DefineProjectileDestination(Vector3 position)
    {
        base.DefineProjectileDestination(position);

        startPosition = transform.position;

        float distanceX = destination.x - startPosition.x;
        float distanceY = destination.y - startPosition.y;

        // The velocity is constant, not an arc in physics terms. For example, a start at (0,0), a
        // destination at (6,3) and thrownDuration 1.5 give a flyingSpeed of (4,2).
        flyingSpeed = new Vector2(distanceX / thrownDuration, distanceY / thrownDuration);

        destinationIndicator.transform.parent = null;
        destinationIndicator.transform.position = destination;

        // The authored scale must be captured before MoveProjectile starts lerping circleArea up
        // from zero.
        finalIndicatorScale = circleArea.localScale;

        elapsedThrownTime = 0f;

        isGoingToDestination = true;

        destinationIndicator.gameObject.SetActive(true);
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        MoveProjectile();
    }

    private void OnDisable()
    {
        HideIndicator();
    }

    protected override void MoveProjectile()
    {
        if (isGoingToDestination)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the elapsed time
            // advances once per physics step.
            elapsedThrownTime += Time.deltaTime;

            rigidBody.velocity = flyingSpeed;

            circleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);

            // Snapping to the destination removes any drift left by the per-step velocity.
            if (elapsedThrownTime >= thrownDuration)
            {
                circleArea.localScale = finalIndicatorScale;

                isGoingToDestination = false;

                rigidBody.velocity = Vector2.zero;

                transform.position = destination;
            }
        }
    }

    public virtual void HideIndicator()
    {
        destinationIndicator.gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // The player always takes damage on contact, with a knockback value of 3.
            collision.GetComponent<Character>().DoDamageToCharacter(damage, transform.position, 3f);
        }

        if (alsoDamageEnemies && collision.CompareTag("Enemy"))
        {
            // Bosses are hurt only when canDamageBoss is set; ordinary enemies are hurt whenever
            // alsoDamageEnemies is set.
            if (collision.GetComponent<Enemy>().isBoss)
            {
                if (canDamageBoss)
                {
                    collision.GetComponent<Enemy>().DoDamageToEnemy(damageOnEnemies, knockbackOnEnemies, transform.position, false, damageEffectOnEnemies, true);
                }
            }
            else
            {
                collision.GetComponent<Enemy>().DoDamageToEnemy(damageOnEnemies, knockbackOnEnemies, transform.position, false, damageEffectOnEnemies, true);
            }
        }
    }
}
