/*
 * Drives a single enemy projectile. It moves by rigidbody velocity and runs out after a set
 * lifetime. When it runs out it explodes or vanishes. On trigger contact it damages the player and
 * can also damage enemies. Each DefineProjectileDirection overload sets isFlying, which starts the
 * lifetime timer in Update. The Define methods also turn back on a collider that a hit turned off,
 * so a pooled object can be fired again. When the lifetime ends, an explosive projectile spawns
 * its explosion prefab. Either way, Disappear then plays a Stop animation or deactivates the
 * object.
 */
using UnityEngine;

public class EnemyProjectile : EnemyDamageCollider
{
    public bool isProjectilePersistent;

    public float speed;
    public float timeToDisappear;

    public bool isExplosive;
    public bool explosionIsProjectile;
    public bool explosionIsAttackWithDuration;
    public float explosionDuration;

    public GameObject explosionPrefab;
    public Transform explosionSpawnPoint;
    public Transform explosionAreaIndicator;
    public Transform directionIndicator;

    public bool canPierce;

    public bool hasStopAnimation;

    protected float elapsedTime;

    public bool isFlying;

    protected Animator animator;
    protected Rigidbody2D rigidBody;

    protected float firingAngle;
    protected Vector3 firingDirection;
    protected Vector3 destination;

    protected Vector2 finalIndicatorScale;

    protected bool colliderWasDisabled;

    private void Awake()
    {
        InitializeProjectile();
    }

    /// <summary>
    /// Caches the components. For an explosive projectile with an area indicator, it also stores
    /// the indicator's authored scale as the full size that Update grows it toward, before anything
    /// changes it.
    /// </summary>
    protected virtual void InitializeProjectile()
    {
        animator = GetComponent<Animator>();
        rigidBody = GetComponent<Rigidbody2D>();

        if (isExplosive && explosionAreaIndicator != null)
        {
            finalIndicatorScale = explosionAreaIndicator.localScale;
        }
    }

    /// <summary>
    /// Sets the sprite's facing by the x scale's sign: negative when it fires left, positive when it
    /// fires right, so a reused projectile never keeps the last shot's facing.
    /// </summary>
    public void DefineProjectileDirection(bool goRight)
    {
        if (!goRight)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1f, transform.localScale.y, 1f);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1f);
        }

        // An earlier hit may have switched the collider off, so it is turned back on here before
        // the projectile is relaunched.
        if (colliderWasDisabled)
        {
            Collider2D collider = GetComponent<Collider2D>();

            if (collider != null)
            {
                collider.enabled = true;
            }

            colliderWasDisabled = false;
        }

        // Setting isFlying starts the lifetime countdown in Update.
        isFlying = true;
    }

    public void DefineProjectileDirection(Vector3 directionVector)
    {
        // The stored direction becomes a z rotation in degrees; e.g. (0, 1, 0) gives atan2(1, 0) =
        // 90, so the local right axis points up and MoveProjectile sends the projectile upward.
        firingDirection = directionVector;

        //Sprite Vector Calculation
        if (directionIndicator != null) //Projectiles where the rotation on the y axis matters use this indicator to designate their orientation, otherwise the quaternion passed doesn't make all facing the same direction
        {
            directionIndicator.eulerAngles = new Vector3(0, 0, Mathf.Atan2(firingDirection.y, firingDirection.x) * 180 / Mathf.PI);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(firingDirection.y, firingDirection.x) * 180 / Mathf.PI);
        }

        if (colliderWasDisabled)
        {
            Collider2D collider = GetComponent<Collider2D>();

            if (collider != null)
            {
                collider.enabled = true;
            }

            colliderWasDisabled = false;
        }

        isFlying = true;
    }

    /// <summary>
    /// Takes a z angle in degrees directly, for when a firing point's own rotation sets the
    /// heading.
    /// </summary>
    public void DefineProjectileDirection(float angle)
    {
        if (directionIndicator != null) //Projectiles where the rotation on the y axis matters use this indicator to designate their orientation, otherwise the quaternion passed doesn't make all facing the same direction
        {
            directionIndicator.eulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, angle);
        }

        if (colliderWasDisabled)
        {
            Collider2D collider = GetComponent<Collider2D>();

            if (collider != null)
            {
                collider.enabled = true;
            }

            colliderWasDisabled = false;
        }

        isFlying = true;
    }

    /// <summary>
    /// Stores the target and turns the collider back on, but does not set isFlying, so the lifetime
    /// timer does not start from this call alone.
    /// </summary>
    public virtual void DefineProjectileDestination(Vector3 position)
    {
        destination = position;

        if (colliderWasDisabled)
        {
            Collider2D collider = GetComponent<Collider2D>();

            if (collider != null)
            {
                collider.enabled = true;
            }

            colliderWasDisabled = false;
        }
    }

    /// <summary>
    /// Velocity is set again on every physics step as speed times the local right axis, of the
    /// direction indicator if present, else of the projectile itself.
    /// </summary>
    protected virtual void MoveProjectile()
    {
        if (directionIndicator != null)
        {
            rigidBody.velocity = speed * directionIndicator.right;
        }
        else
        {
            rigidBody.velocity = speed * transform.right;
        }
    }

    private void Update()
    {
        // A persistent projectile never times out here, and the timer only runs while isFlying is
        // true.
        if (!isProjectilePersistent && isFlying)
        {
            elapsedTime += Time.deltaTime;

            //Change sprite size over time when an Area Indicator is on the bomb
            if(isExplosive && explosionAreaIndicator != null)
            {
                // Grows the indicator from zero to its authored scale over the lifetime; e.g. at 1
                // s of a 2 s lifetime it is half size. Lerp clamps t, so past the end it stays at
                // full size.
                explosionAreaIndicator.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedTime / timeToDisappear);
            }

            // This is a strict comparison, so a timeToDisappear of 0 fires on the first frame with
            // a positive deltaTime.
            if (elapsedTime > timeToDisappear)
            {
                if (isExplosive)
                {
                    Explode();
                }
                else
                {
                    Disappear();
                }
            }
        }
    }

    private void FixedUpdate()
    {
        MoveProjectile();
    }

    /// <summary>
    /// Plays the named animator state and turns the collider off so no more hits register. It also
    /// stops the lifetime timer. This requires an Animator on the object.
    /// </summary>
    protected virtual void Expire()
    {
        animator.Play("Explode");
        DisableCollider();

        isFlying = false;
    }

    /// <summary>
    /// Same as Expire, but plays the Impact state instead.
    /// </summary>
    protected virtual void Impact()
    {
        animator.Play("Impact");
        DisableCollider();

        isFlying = false;
    }

    /// <summary>
    /// The explosion is spawned first, then the projectile is hidden or stopped.
    /// </summary>
    protected virtual void Explode()
    {
        SpawnExplosion();

        Disappear();
    }

    /// <summary>
    /// If explosionIsAttackWithDuration is set, the spawned object gets explosionDuration as its
    /// duration. If explosionIsProjectile is set, it gets it as its lifetime instead. With neither
    /// flag, the prefab runs on its own settings. If both flags are set, the first one wins.
    /// explosionSpawnPoint must be assigned.
    /// </summary>
    protected virtual void SpawnExplosion()
    {
        if (explosionIsAttackWithDuration)
        {
            GameObject explosionObj = Object.Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);
            explosionObj.GetComponent<EnemyAttackWithDuration>().duration = explosionDuration;
        }
        else if(explosionIsProjectile)
        {
            GameObject explosionObj = Object.Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);
            explosionObj.GetComponent<EnemyProjectile>().timeToDisappear = explosionDuration;
        }
        else
        {
            Object.Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Resets the timer so the next flight counts from zero. With a stop animation the object stays
    /// active and only that state is played; otherwise the GameObject is deactivated at once.
    /// </summary>
    protected void Disappear()
    {
        elapsedTime = 0;
        if (hasStopAnimation)
        {
            Debug.Log("Disappear with animation");
            animator.Play("Stop");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets colliderWasDisabled even when there is no collider, so the next Define call knows to
    /// restore it.
    /// </summary>
    private void DisableCollider()
    {
        Collider2D collider = GetComponent<Collider2D>();

        if (collider != null)
        {
            collider.enabled = false;
        }

        colliderWasDisabled = true;
    }

    /// <summary>
    /// The shield, wall and player checks exclude one another; the enemy check after them runs on
    /// its own.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The collider is turned off before disappearing, so a projectile playing its stop
        // animation cannot hit anything more.
        if (collision.CompareTag("ProjectileShield"))
        {
            DisableCollider();

            Disappear();
        }
        else if (collision.CompareTag("StageWall"))
        {
            Disappear();
        }
        else if (collision.CompareTag("Player"))
        {
            // Damage comes from the EnemyDamageCollider base, and the projectile's position is
            // passed as the hit origin.
            collision.GetComponent<Character>().DoDamageToCharacter(damage, transform.position, 3f);

            // A non-piercing projectile vanishes on its first player hit; a piercing one keeps
            // going until its timer ends, a wall or a shield.
            if (!canPierce)
            {
                Disappear();
            }
        }

        // Damaging enemies is opt-in. A boss takes damage only when canDamageBoss is set, but a
        // non-piercing projectile still disappears when it touches any enemy.
        if (alsoDamageEnemies && collision.CompareTag("Enemy"))
        {
            if (collision.GetComponent<Enemy>().isBoss)
            {
                if (canDamageBoss)
                {
                    collision.GetComponent<Enemy>().DoDamageToEnemy(damageOnEnemies, knockbackOnEnemies, (Vector2)transform.position, false, damageEffectOnEnemies, true, -1, false, false);
                }
            }
            else
            {
                collision.GetComponent<Enemy>().DoDamageToEnemy(damageOnEnemies, knockbackOnEnemies, (Vector2)transform.position, false, damageEffectOnEnemies, true, -1, false, false);
            }

            if (!canPierce)
            {
                Disappear();
            }
        }
    }
}
