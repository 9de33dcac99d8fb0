/*
 * Runs an area boss as a state machine. Awake spawns its health bar and enters Spawn; Update
 * advances the timer for the current state and picks attacks while walking; FixedUpdate moves the
 * boss only while walking, or during a storm cloud once movement has been enabled. Each attack
 * starts by playing an animation and setting currentState, and the only path back to Walk is
 * AttackAnimationFinish. Hits build a charge that tints the wool, the next attack uses the
 * stronger variant, and AttackAnimationFinish then fades the tint back before hits can count
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class CumulusCaprinus : Enemy
{
  [Header("Boss Prefabs")]
  public GameObject bossHealthBarPrefab;

  [Header("Attack Prefabs")]
  public GameObject staticWoolPrefab; // Drops from the holes in the sky. Slows the player.
  public GameObject lightningBoltPrefab; // Vertical lightning bolt that the player is supposed to run away from 
  public GameObject unavoidableLightningBoltPrefab; // Similar to the above, but this one is harder to avoid
  public GameObject homingLightningBoltPrefab; // Similar to the above, but this one tracks down the player's position at the moment it's spawned
  public GameObject shockwavePrefab; // Shockwave spawned similar to the gashtrap.

  [Header("Text Info")]
  public LocalizedString localizedBossName;

  [Header("Colors")]
  public Color32 chargedColor;

  [Header("References")]
  public SpriteRenderer woolSpriteRenderer;
  public Collider2D myCollider;
  public Collider2D touchDamageCollider;
  public Transform laserFiringPoint;
  public SoundEffectsManager soundEffectsManager;
  public GameObject unavoidableAttackTutorialPrefab;

  [Header("Variables")]
  public float timeToFinishSpawnAnimation;
  public float timeBetweenAttacks;
  public float stormCloudAttackDuration;

  // Lightning Bolt related
  public float lightningBoltSpawnRadius;
  public float timeBetweenLightningBolts;
  /// <summary>
  /// Time since the last storm-cloud bolt. It resets on each spawn but not when a new storm cloud
  /// starts, so leftover time carries into the next one.
  /// </summary>
  private float lightningBoltElapsedTime;

  [SerializeField]
  private bool canMoveDuringStormCloudAttack;
  /// <summary>
  /// Set when the storm cloud timer runs out. While it is true, Update and FixedUpdate skip the
  /// storm cloud logic until AttackAnimationFinish clears it.
  /// </summary>
  private bool isFinishingStormCloudAttack;
  /// <summary>
  /// Cleared at 85% of the storm duration or by StopSpawningLightningBolts, whichever comes first;
  /// Update spawns bolts only while it is true.
  /// </summary>
  private bool canSpawnThunderboltsDuringCloudAttack;

  public float lightningBurstAttackDuration;
  /// <summary>
  /// Flipped by AdaptLightningBurst between the firing point's straight angle and its rotated
  /// angle.
  /// </summary>
  private bool isOffsetBurst;
  /// <summary>
  /// Relative chances used by DecideNextAttack: index 0 is thunder rings, 1 is lightning burst and
  /// 2 is static wool. The values need not add up to any fixed total.
  /// </summary>
  public List<float> attackWeights = new List<float>();

  public int projectileAmount;
  public float minStaticWoolDistance;
  public float maxStaticWoolDistance;

  // Shared
  private float elapsedTime;
  private float colorElapsedTime;

  // Positioning
  private float angleOffsetPerBurst = 17f;
  private Transform characterTransform;

  [SerializeField]
  private int hitsTaken;
  private bool isFullyCharged;
  private bool performedFullyChargedAttack; // Helps us to handle the color change after the boss's next attack
  private bool isReturningToNormalColor;
  public int hitsUntilFullyCharged;
  private float timeToReturnToNormalColor = 1f;
  /// <summary>
  /// Counts weighted attacks since the last storm cloud. At six, the next pick is forced to a storm
  /// cloud and the count returns to zero.
  /// </summary>
  private int attackCounter;

  private AreaBossHealthBar healthBar;

  private BattleState currentState;
  private BossNames bossName = BossNames.CumulusCaprinus;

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
    InitializeEnemy();
    currentState = BattleState.Spawn;
    // The bar is kept so that Update can refresh its fill every frame until death.
    healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
    healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
  }

  public string GetBossName()
  {
    return localizedBossName.GetLocalizedString();
  }
  private void Update()
  {
    // ProcessDeath sets healthBar to null before switching to Death, so the fill update has to be
    // skipped in that state.
    if (currentState != BattleState.Death)
    {
      // The casts to float make a boss at 250 of 1000 health show 0.25, where integer division
      // would give 0.
      healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
    }
    switch (currentState)
    {
      case BattleState.Spawn:
        {
          elapsedTime += Time.deltaTime;
          if (elapsedTime > timeToFinishSpawnAnimation)
          {
            elapsedTime = 0f;
            CameraShake.instance.StopShakingCamera();
            StageManager.instance.AreaBossSpawnAnimationFinished();
            // The tutorial check starts only after the spawn animation ends, and then waits two
            // more seconds.
            StartCoroutine(ShowTutorial());
            soundEffectsManager.PlayLoopSound("event:/SFX/Enemies/Cumulus/Float");
            animator.Play("Walk");
            currentState = BattleState.Walk;
          }
          break;
        }
      case BattleState.StormCloudAttack:
        if (!isFinishingStormCloudAttack)
        {
          elapsedTime += Time.deltaTime;
          // Bolts stop at 85% of the attack. With a 10 s storm the last bolts come at 8.5 s, and
          // the remaining 1.5 s has none.
          if (elapsedTime >= stormCloudAttackDuration * 0.85f)
          {
            canSpawnThunderboltsDuringCloudAttack = false;
          }
          if (canSpawnThunderboltsDuringCloudAttack)
          {
            lightningBoltElapsedTime += Time.deltaTime;
            // With timeBetweenLightningBolts at 0.5, a bolt spawns on the first frame past 0.5 s,
            // and any time beyond the threshold is dropped by the reset.
            if (lightningBoltElapsedTime > timeBetweenLightningBolts)
            {
              lightningBoltElapsedTime = 0f;
              SpawnLightningBolt();
            }
          }
          if (elapsedTime > stormCloudAttackDuration)
          {
            elapsedTime = 0f;
            // From here this state does nothing in Update or FixedUpdate, and the boss stays
            // stopped until AttackAnimationFinish returns it to Walk.
            isFinishingStormCloudAttack = true;
            rigidBody.velocity = Vector2.zero;
            canMoveDuringStormCloudAttack = false;
            animator.Play("StormCloudAttackStop");
          }
        }
        break;
      case BattleState.LightningBurstAttack:
        // The lightning burst is the only attack that ends on its own timer instead of waiting for
        // a call to AttackAnimationFinish.
        elapsedTime += Time.deltaTime;
        if (elapsedTime > lightningBurstAttackDuration)
        {
          elapsedTime = 0f;
          AttackAnimationFinish();
        }
        break;
      case BattleState.Walk:
        DecideNextAttack(); break;
      case BattleState.Death: break;
      default:
        break;
    }
    // These run in every state, including Spawn and Death.
    ProcessHurt();
    ProcessColorAfterChargedAttack();
  }

  private void ProcessColorAfterChargedAttack()
  {
    if (isReturningToNormalColor)
    {
      colorElapsedTime += Time.deltaTime;

      // Lerp clamps t to 1. With the one-second fade, at 0.5 s the wool is halfway between
      // chargedColor and white.
      woolSpriteRenderer.color = Color.Lerp(chargedColor, Color.white, colorElapsedTime / timeToReturnToNormalColor);

      if (colorElapsedTime > timeToReturnToNormalColor)
      {
        isReturningToNormalColor = false;
        woolSpriteRenderer.color = Color.white;
      }
    }
  }
  public override void DoDamageToEnemy(int damage, float knockbackStrength, Vector2 _damageOriginPosition, bool isCritical, GameObject weaponHitEffect, bool shouldHitEffectRotate, int skillID = -1, bool shouldNotRemoveDamageDebuffs = false, bool shouldNotDisplayDamageNumber = false)
  {
    // Hits do not count while the boss is charged or while the tint fades back, so charge cannot
    // build again until the fade after a charged attack ends.
    if (!isFullyCharged && !isReturningToNormalColor)
    {
      hitsTaken++;
      // The tint grows with each hit. With hitsUntilFullyCharged at 10, hit 5 gives a halfway tint
      // and hit 10 the full chargedColor, but the strict check below sets the flag only on hit 11.
      // A value of zero gives an infinite ratio, which Lerp clamps to the full tint.
      woolSpriteRenderer.color = Color.Lerp(Color.white, chargedColor, (float)hitsTaken / (float)hitsUntilFullyCharged);

      if (hitsTaken > hitsUntilFullyCharged)
      {
        isFullyCharged = true;
      }
    }
    // Charge is counted before the base class applies the damage.
    base.DoDamageToEnemy(damage, knockbackStrength, _damageOriginPosition, isCritical, weaponHitEffect, shouldHitEffectRotate, skillID, shouldNotRemoveDamageDebuffs, shouldNotDisplayDamageNumber);
  }
  private void FixedUpdate()
  {
    switch (currentState)
    {
      case BattleState.StormCloudAttack:
        // Storm cloud movement waits for ToggleMovementDuringStormCloud and stops once the
        // finishing phase begins.
        if (canMoveDuringStormCloudAttack && !isFinishingStormCloudAttack)
        {
          enemyMovement.Move();
        }
        break;
      case BattleState.Walk:
        enemyMovement.Move(); break;
      default: break;
    }
  }

  /// <summary>
  /// StaticWoolAttack and ThunderRingsAttack have no case in Update or FixedUpdate, so the boss
  /// stands idle in those states until AttackAnimationFinish runs.
  /// </summary>
  private enum BattleState
  {
    Spawn,
    StormCloudAttack,
    LightningBurstAttack,
    StaticWoolAttack,
    ThunderRingsAttack, // Both a laser and ring attack
    Walk,
    Death
  }

  private void DecideNextAttack()
  {
    // Runs every frame in Walk. Once timeBetweenAttacks has passed, it picks either the storm
    // cloud or a weighted attack and resets the timer.
    elapsedTime += Time.deltaTime;

    if (elapsedTime > timeBetweenAttacks)
    {
      elapsedTime = 0f;

      // After six weighted attacks, the seventh is always the storm cloud, which does not add to
      // the counter itself.
      if (attackCounter >= 6)
      {
        attackCounter = 0;

        soundEffectsManager.StopLoopSound();
        soundEffectsManager.PlaySound("event:/SFX/Enemies/Cumulus/Pre_Attack_Roar");

        animator.Play("StormCloudAttackStart");
        currentState = BattleState.StormCloudAttack;
        // Update spawns bolts from now until 85% of the duration. Movement stays off until
        // ToggleMovementDuringStormCloud is called.
        canSpawnThunderboltsDuringCloudAttack = true;

        // Only hitsTaken resets here. isFullyCharged stays set for the whole storm, so its bolts
        // use the unavoidable prefab until AttackAnimationFinish clears the flag.
        if (isFullyCharged)
        {
          hitsTaken = 0;
          performedFullyChargedAttack = true;
        }
      }
      else
      {
        // Sum all weights.
        float totalWeight = 0;
        // Stays 0 when the list is empty, when all weights are zero, or when the random value
        // equals the total (the float Range can return its maximum), so thunder rings is the
        // fallback.
        int attackID = 0;

        for (int i = 0; i < attackWeights.Count; i++)
        {
          totalWeight += attackWeights[i];
        }

        // Pick a random value from 0 - to the total amount of weight.
        float random = UnityEngine.Random.Range(0, totalWeight);
        float tempWeight = 0;

        for (int i = 0; i < attackWeights.Count; i++)
        {
          // Use the temp weight to keep track of the weight being analyzed.
          // Every time we update this, we add the weight of the NEXT thing to check.
          tempWeight += attackWeights[i];

          // ex: Attack weight 2 = 30, Attack weight 3 = 45, Attack weight 4= 25
          // We get number 67. First loop 67 < 30 = false, Second loop 67 < 75 = false, Third 67 < 100 = true. We take the attack of ID 3.
          if (random < tempWeight)
          {
            attackID = i;
            break;
          }
        }

        // Handle result
        if (attackID == 0) // Thunderring Attack
        {
          soundEffectsManager.PlaySound("event:/SFX/Enemies/Cumulus/Pre_Attack_Roar");

          attackCounter++;

          soundEffectsManager.StopLoopSound();
          if (isFullyCharged)
          {
            hitsTaken = 0;
            // Charged variants are separate animation states. The charged flag itself stays set
            // until AttackAnimationFinish.
            animator.Play("ThunderRingsAttackCharged");
            performedFullyChargedAttack = true;
          }
          else
          {
            animator.Play("ThunderRingsAttack");
          }
          currentState = BattleState.ThunderRingsAttack;
        }
        else if (attackID == 1) // Lightning Assault Attack
        {
          attackCounter++;
          soundEffectsManager.PlaySound("event:/SFX/Enemies/Cumulus/Pre_Attack_Roar");

          soundEffectsManager.StopLoopSound();
          if (isFullyCharged)
          {
            hitsTaken = 0;
            animator.Play("LightningBurstAttackCharged");
            performedFullyChargedAttack = true;
          }
          else
          {
            animator.Play("LightningBurstAttack");
          }
          currentState = BattleState.LightningBurstAttack;
        }
        else if (attackID == 2) // Static Wool Attack
        {
          attackCounter++;
          soundEffectsManager.PlaySound("event:/SFX/Enemies/Cumulus/Pre_Attack_Roar");

          soundEffectsManager.StopLoopSound();
          // Static wool uses one animation in both cases. The charge changes only how many wool
          // SpawnStaticWool throws and how strong they are.
          animator.Play("StaticWoolAttack");
          if (isFullyCharged)
          {
            hitsTaken = 0;
            performedFullyChargedAttack = true;
          }
          currentState = BattleState.StaticWoolAttack;
        }
      }
    }
  }

  /// <summary>
  /// Returns every attack state to Walk and resets both storm cloud flags. If the attack that just
  /// ended was charged, it clears the charge and starts the fade that
  /// ProcessColorAfterChargedAttack runs back to white.
  /// </summary>
  private void AttackAnimationFinish()
  {
    animator.Play("Walk");
    canMoveDuringStormCloudAttack = false;
    isFinishingStormCloudAttack = false;
    currentState = BattleState.Walk;

    soundEffectsManager.PlayLoopSound("event:/SFX/Enemies/Cumulus/Float");

    if (performedFullyChargedAttack) // Reset back to normal color
    {
      performedFullyChargedAttack = false;
      isFullyCharged = false;
      colorElapsedTime = 0f;
      isReturningToNormalColor = true;
    }
  }

  public void AdaptLightningBurst() // For better distribution of fire pattern between animations
  {
    if (isOffsetBurst)
    {
      isOffsetBurst = false;
      // Each call switches between 0° and angleOffsetPerBurst (17°), so consecutive bursts fire
      // 17° apart.
      laserFiringPoint.eulerAngles = new Vector3(0f, 0f, 0f);
    }
    else
    {
      isOffsetBurst = true;
      laserFiringPoint.eulerAngles = new Vector3(0f, 0f, angleOffsetPerBurst);
    }
  }

  private void SpawnShockWave()
  {
    GameObject shockwave = Instantiate(shockwavePrefab, transform.position, Quaternion.identity);
  }

  public void ToggleMovementDuringStormCloud()
  {
    // Only turns movement on. The storm's end and AttackAnimationFinish turn it off again.
    canMoveDuringStormCloudAttack = true;
  }
  public void SpawnHomingLightningBolt()
  {
    GameObject temporaryLightningBolt = Instantiate(homingLightningBoltPrefab, transform.position, Quaternion.identity);
    FixedPositionProjectile lightningBoltScript = temporaryLightningBolt.GetComponent<FixedPositionProjectile>();
    // The destination is the player's position at this moment only.
    lightningBoltScript.DefineProjectileDestination(StageManager.instance.player.transform.position);
  }

  public void StopSpawningLightningBolts()
  {
    canSpawnThunderboltsDuringCloudAttack = false;
  }
  private void SpawnLightningBolt()
  {
    // insideUnitCircle returns a point within radius 1, so bolts land anywhere within
    // lightningBoltSpawnRadius of the player. The 2D offset becomes a Vector3 with z set to 0.
    Vector3 spawnOffset = UnityEngine.Random.insideUnitCircle * lightningBoltSpawnRadius;

    // Hits during an uncharged storm can still reach full charge, and from then on the remaining
    // bolts switch to the unavoidable prefab.
    if (isFullyCharged)
    {
      GameObject temporaryLightningBolt = Instantiate(unavoidableLightningBoltPrefab, StageManager.instance.player.transform.position + spawnOffset, Quaternion.identity);
    }
    else
    {
      GameObject temporaryLightningBolt = Instantiate(lightningBoltPrefab, StageManager.instance.player.transform.position + spawnOffset, Quaternion.identity);
    }
  }

  private void SpawnStaticWool()
  {
    int projectilesToSpawn = 0;

    if (isFullyCharged)
    {
      // A charged cast adds five wool, so a projectileAmount of 8 gives 13.
      projectilesToSpawn += 5;
    }

    for (int i = 0; i < projectileAmount + projectilesToSpawn; i++)
    {
      GameObject temporaryWool = Instantiate(staticWoolPrefab, transform.position, Quaternion.identity);
      CumulusNimbusStaticWool cloudWool = temporaryWool.GetComponent<CumulusNimbusStaticWool>();

      float tempA = UnityEngine.Random.Range(-1f, 1f);
      float tempB = UnityEngine.Random.Range(-1f, 1f);
      // The angle is built in degrees from two random components, and the next lines convert it
      // back to radians, so the round trip does not change the position.
      float tempAngle = Mathf.Atan2(tempA, tempB) * 180 / Mathf.PI;
      float randomDistance = UnityEngine.Random.Range(minStaticWoolDistance, maxStaticWoolDistance);

      // The wool's target lies on a ring around the boss, between minStaticWoolDistance and
      // maxStaticWoolDistance. Each wool starts at the boss and flies there.
      Vector3 tempPosition = new Vector3(transform.position.x + (Mathf.Cos(tempAngle * Mathf.PI / 180) * randomDistance), transform.position.y + (Mathf.Sin(tempAngle * Mathf.PI / 180) * randomDistance), 0f);
      cloudWool.DefineProjectileDestination(tempPosition, isFullyCharged);
    }
  }

  private void ShowBossName()
  {
    GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
  }

  private void DeactivateColliders()
  {
    touchDamageCollider.enabled = false;
    myCollider.enabled = false;
  }

  private void ActivateColliders()
  {
    touchDamageCollider.enabled = true;
    myCollider.enabled = true;
  }

  public override void ProcessDeath()
  {
    // A boss that dies while charged starts fading back to white, because no attack will finish to
    // do it.
    if (isFullyCharged)
    {
      isFullyCharged = false;
      colorElapsedTime = 0f;
      isReturningToNormalColor = true;
    }

    healthBar.Vanish();
    // Update's Death check keeps the nulled bar from being used again.
    healthBar = null;
    soundEffectsManager.StopLoopSound();
    currentState = BattleState.Death;
    StageManager.instance.NotifyAreaBossEnemyDeath();
    statusEffectManager.ReactToEnemyDeath();
    animator.Play("Death");
  }

  private void DeathAnimationFinished()
  {
    // Defeats on Easy are not saved.
    if (GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy)
    {
      SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
    }

    StageManager.instance.AreaBossDeathAnimationFinished();
    StageManager.instance.PlayLastBossDeathEffect(transform);
    StageManager.instance.SpawnEndOfStageChest(transform);

    Destroy(gameObject);
  }

  private IEnumerator ShowTutorial()
  {
    // A realtime wait keeps counting even while Time.timeScale is zero.
    yield return new WaitForSecondsRealtime(2f);

    CheckTutorial();
  }

  private void CheckTutorial()
  {
    if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.UnavoidableAttack))
    {
      // Without a tutorial prefab the tutorial is not marked as seen, so the check repeats in the
      // next fight.
      if (unavoidableAttackTutorialPrefab != null)
      {
        GameplayUIManager.instance.ShowTutorial(unavoidableAttackTutorialPrefab);
        SaveStateManager.instance.SetTutorialStatus(TutorialTypes.UnavoidableAttack, true);
      }
    }
  }
}
