/*
 * A thrown wool that is also a damageable enemy. After spawning, it must get
 * DefineProjectileDestination to set its target, speed and charge; FixedUpdate then flies it there
 * while a ground indicator at the target grows to full size. Awake gathers its components and
 * makes its own copy of the base stats, and Update processes hurt every frame.
 */
using UnityEngine;

public class CumulusNimbusStaticWool : Enemy
{
  [Header("Prefabs")]
  public GameObject destinationIndicator;
  public Transform circleArea;
  public float thrownDuration;
  public SpriteRenderer woolSpriteRenderer;
  public Color32 chargedColor;
  public Collider2D woolCollider;
  public SoundEffectsManager soundEffectsManager;

  protected bool isGoingToDestination;
  protected float elapsedThrownTime;
  protected Vector2 startPosition;
  protected Vector2 flyingSpeed;

  private bool isFullyChargedWool;
  protected Vector3 destination;
  protected Vector2 finalIndicatorScale;

  private void OnDisable()
  {
    soundEffectsManager.StopLoopSound();
  }

  private void OnDestroy()
  {
    soundEffectsManager.StopLoopSound();
  }
  private void Awake()
  {
    enemyStatus = GetComponent<EnemyStatus>();
    healthManager = GetComponent<EnemyHealthManager>();
    dropSystem = GetComponent<EnemyDropSystem>();
    hitEffectHandler = GetComponentInChildren<EnemyHitEffectHandler>();
    statusEffectManager = GetComponent<EnemyStatusEffectManager>();
    rigidBody = GetComponent<Rigidbody2D>();
    animator = GetComponent<Animator>();
    currentEnemyStats = Instantiate(enemyBaseStats);
    healthManager.Initialize(currentEnemyStats, enemyStatus);
    statusEffectManager.Initialize(this);
  }

  public void DefineProjectileDestination(Vector3 position, bool isFullyCharged)
  {
    this.isFullyChargedWool = isFullyCharged;
    destination = position;

    if (isFullyChargedWool)
    {
      woolSpriteRenderer.color = chargedColor;
      animator.SetFloat("isFullyCharged", 1f);
      healthManager.maxHealth = healthManager.maxHealth * 2; // Make the wool stronger
      healthManager.ResetHealth();
    }

    startPosition = transform.position;
    float xDistanceToDestination = destination.x - startPosition.x;
    float yDistanceToDestination = destination.y - startPosition.y;
    // Speed is distance over time, so the wool arrives when thrownDuration ends. For example, 6
    // units to the right in 0.5 s gives 12 units/s on x.
    flyingSpeed = new Vector2(xDistanceToDestination / thrownDuration, yDistanceToDestination / thrownDuration);
    // Detaching the indicator keeps it at the destination instead of moving with the wool.
    destinationIndicator.transform.parent = null;
    destinationIndicator.transform.position = destination;
    // The circle's configured scale is saved as its final size before it is animated up from zero.
    finalIndicatorScale = circleArea.localScale;
    elapsedThrownTime = 0f;
    isGoingToDestination = true;
    destinationIndicator.gameObject.SetActive(true);
  }

  private void Update()
  {
    ProcessHurt();
  }

  private void FixedUpdate()
  {
    MoveToDestination();
  }

  /// <summary>
  /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer advances once per
  /// physics step.
  /// </summary>
  protected void MoveToDestination()
  {
    if (isGoingToDestination)
    {
      elapsedThrownTime += Time.deltaTime;
      rigidBody.velocity = flyingSpeed;

      circleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);

      if (elapsedThrownTime >= thrownDuration)
      {
        circleArea.localScale = finalIndicatorScale;
        isGoingToDestination = false;
        rigidBody.velocity = Vector2.zero;
        // Snaps to the exact destination, since whole physics steps at a fixed velocity can stop
        // short of the point or pass it.
        transform.position = destination;
      }
    }
  }

  public virtual void HideIndicator()
  {
    destinationIndicator.gameObject.SetActive(false);
  }
}
