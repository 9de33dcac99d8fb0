/*
 * A sriracha projectile that flies along transform.right until it touches an enemy, then bursts in
 * place. On the burst, movement stops, the ball collider gives way to a short-lived burst
 * collider, the sound switches to an impact loop and the object is removed 0.6 seconds later. Both
 * colliders apply the spiced and roasted effects and, when enabled, a chance to burn. A ball can
 * also split into two half-damage balls aimed at its two spawn points, and these never split
 * again. DefineParameters must be called right after spawning, because it also rotates the ball
 * and starts its flight sound.
 */
using UnityEngine;

public class SrirachaBall : MonoBehaviour
{

    public BurnDebuff burnDebuff;
    public SkillDamageCollider skillDamageCollider;
    public SkillDamageCollider burstDamageCollider;
    public Collider2D ballCollider;
    public Collider2D burstCollider;
    public GameObject damageEffect;
    public StatusEffect spicedEffect;
    public StatusEffect roastedEffect;
    public float movingSpeed;
    public GameObject burstParticle;
    public SpriteRenderer ballSprite;
    public Animator animator;
    public GameObject smallBallPrefab;
    public Transform smallBallSpawnPoint;
    public Transform smallBallSpawnPoint2;
    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Picks the smaller flight and impact sounds; it is set on the prefab, not by
    /// DefineParameters.
    /// </summary>
    public bool isMiniVersion;

    //Parameters
    int skillDamage;
    float skillKnockback;
    float critChance;
    bool shouldSpawnSmallerBalls;
    bool hasExploded;
    float explosionDamageElapsedTime;
    bool shouldCauseBurn;
    float burnChance;
    int burnStrength;

    /// <summary>
    /// The loop is stopped on both disable and destroy, so it cannot keep playing once the ball is
    /// gone.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Update()
    {
        if (hasExploded)
        {
            // After the burst, damage is dealt for only 0.1 seconds; the rest of the 0.6 seconds
            // lets the burst visuals play before the object is destroyed.
            explosionDamageElapsedTime += Time.deltaTime;
            if (explosionDamageElapsedTime > 0.1f)
            {
                burstCollider.enabled = false;
            }
            if (explosionDamageElapsedTime > 0.6f)
            {
                Destroy(gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        // Movement stops for good once the ball has exploded.
        if (!hasExploded)
        {
            transform.position += transform.right * movingSpeed * Time.fixedDeltaTime;
        }
    }

    public void DefineParameters(Vector3 direction, int _skillDamage, float _skillKnockback, float _critChance, bool _shouldSpawnSmallerBalls, bool _shouldCauseBurn, float _burnChance, int _burnStrength)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldSpawnSmallerBalls = _shouldSpawnSmallerBalls;
        shouldCauseBurn = _shouldCauseBurn;
        burnChance = _burnChance;
        burnStrength = _burnStrength;

        // A direct ball hit deals 1.2 times the damage, truncated, so 15 becomes 18, while the
        // burst deals the plain 15.
        skillDamageCollider.SetAttributes((int)(skillDamage * 1.2f), skillKnockback, critChance, damageEffect, true);
        skillDamageCollider.SetStatusEffect(spicedEffect, 1f, false);
        skillDamageCollider.SetStatusEffect(roastedEffect, 1f, false);
        burstDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        burstDamageCollider.SetStatusEffect(spicedEffect, 1f, false);
        burstDamageCollider.SetStatusEffect(roastedEffect, 1f, false);

        if (shouldCauseBurn)
        {
            // One burn copy carries burnStrength as its damage and is shared by both colliders.
            BurnDebuff newBurnDebuff = Instantiate(burnDebuff);
            newBurnDebuff.damage = burnStrength;
            skillDamageCollider.SetStatusEffect(newBurnDebuff, burnChance, false);
            burstDamageCollider.SetStatusEffect(newBurnDebuff, burnChance, false);
        }

        // Aims the ball: Atan2 in degrees turns the direction (-1, 0) into 180°, so the ball flies
        // left.
        transform.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);

        if (isMiniVersion)
        {
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Sriracha_Ball_Small");
        }
        else
        {
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Sriracha_Ball");
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            // Only enemies trigger the burst; the ball passes through every other trigger contact.
            hasExploded = true;
            burstParticle.SetActive(true);
            ballCollider.enabled = false;
            burstCollider.enabled = true;

            animator.Play("Stop");

            soundEffectsManager.StopLoopSound();
            if (isMiniVersion)
            {
                soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Sriracha_Ball_Impact_Small");
            }
            else
            {
                soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Sriracha_Ball_Impact");
            }

            if (shouldSpawnSmallerBalls)
            {
                // Each direction runs from the ball's centre to a spawn point and is normalized to
                // unit length.
                Vector3 smallBallDirection = (smallBallSpawnPoint.position - transform.position).normalized;
                Vector3 smallBallDirection2 = (smallBallSpawnPoint2.position - transform.position).normalized;

                SpawnSmallBall(smallBallDirection);
                SpawnSmallBall(smallBallDirection2);
            }
        }
    }

    /// <summary>
    /// Hides only the ball sprite; the burst particle and the timers keep running until Update
    /// destroys the object.
    /// </summary>
    void ExplosionAnimationFinished()
    {
        ballSprite.enabled = false;
    }

    void SpawnSmallBall(Vector3 smallBallDirection)
    {
        GameObject smallBall = Instantiate(smallBallPrefab, transform.position, Quaternion.identity);
        // Children get half damage, truncated (15 gives 7), receive false so they cannot split
        // again, and keep the burn settings. Each child then applies its own 1.2 direct-hit
        // multiplier on top.
        smallBall.GetComponent<SrirachaBall>().DefineParameters(smallBallDirection, (int)(skillDamage * 0.5f), skillKnockback, critChance, false, shouldCauseBurn, burnChance, burnStrength);
    }
}
