/*
 * A boss run by a BattleState machine in Update. After a spawn timer it walks, and every
 * timeBetweenAttacks seconds DecideNextAttack does one of two things. Once
 * attacksUntilExplosiveCommand attacks have been made it forces a command attack; otherwise it
 * makes a weighted random pick among shockwave, spin and music attacks. Every state times itself
 * with the single elapsedTime field, which is zeroed at each transition. Private methods such as
 * AttackAnimationFinish and CommandAttackFinished return the boss to Walk. FixedUpdate moves it
 * only while walking or during the moving phase of a spin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class Maligdrum : Enemy
{
   /// <summary>
   /// Indices 1, 2 and 3 select shockwave, spin and music. Picking index 0 starts nothing and just
   /// waits another interval without counting an attack.
   /// </summary>
   public List<float> attackWeights = new List<float>();
   public List<GameObject> maligpreyPrefabs = new List<GameObject>();

   public GameObject bossHealthBarPrefab;
   public GameObject smallExplosionPrefab;
   public GameObject musicMagicPrefab;
   public GameObject shockwavePrefab;

   public MaligdrumBuff maligdrumBuff;

   public GameObject spinAttackDamageIndicator;
   public Transform spinAttackCircleArea;
   public LocalizedString localizedBossName;
   public Transform commandAttackCircleArea;

   public SoundEffectsManager soundEffectsManager;

   public float timeToFinishSpawnAnimation;
   public float timeBetweenAttacks;
   public float shockwaveAttackDuration;
   public float musicAttackDuration;
   public float commandAttackDuration;
   public float projectileSummonRadius;
   public float spinAttackMovementSpeedBonus;
   public float spinAttackDuration;
   /// <summary>
   /// Number of counted attacks after which the next decision is a forced command attack.
   /// </summary>
   public int attacksUntilExplosiveCommand;
   public int enemySpawnAmount;

   /// <summary>
   /// Shared by every state's timer, so each transition must reset it to 0 or the next state would
   /// start part-way through.
   /// </summary>
   private float elapsedTime;
   private Transform characterTransform;
   private BossNames bossName = BossNames.Maligdrum;
   private bool isOnSpinningAttack;
   private bool isChargingCommandGroundPound;
   private AreaBossHealthBar healthBar;

   private int amountOfAttacks;
   /// <summary>
   /// Scale the spin and command indicators grow to from zero.
   /// </summary>
   private Vector3 finalIndicatorScale;
   /// <summary>
   /// Blocks two shockwaves in a row; a spin or music attack clears it.
   /// </summary>
   private bool alreadyUsedShockwave;
   private BattleState currentState;

   private void OnDisable()
   {
      // The spin loop sound is stopped both here and on destroy, so it cannot outlive the boss.
      soundEffectsManager.StopLoopSound();
   }

   private void OnDestroy()
   {
      soundEffectsManager.StopLoopSound();
   }

   void Awake()
   {
      InitializeEnemy();
      characterTransform = StageManager.instance.player.transform;
      currentState = BattleState.Spawn;
      healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
      healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
      // Replaces the serialized buff with a runtime copy, so ApplyEffect writes its fields on the
      // copy and not on the asset.
      maligdrumBuff = Instantiate(maligdrumBuff);
      finalIndicatorScale = new Vector3(1, 0.6f, 1f);
   }

   public string GetBossName()
   {
      return localizedBossName.GetLocalizedString();
   }

   void Start()
   {
      
   }

   void Update()
   {
      if (currentState != BattleState.Death)
      {
         // Both values are cast to float, so with integer health 30 of 120 gives 0.25 rather than
         // 0. The Death check matters because ProcessDeath sets healthBar to null.
         healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
      }

      switch (currentState)
      {
         case BattleState.Spawn:
            elapsedTime += Time.deltaTime;

            if(elapsedTime > timeToFinishSpawnAnimation)
            {
               elapsedTime = 0;
               CameraShake.instance.StopShakingCamera();
               StageManager.instance.AreaBossSpawnAnimationFinished();
               animator.Play("Walk");
               currentState = BattleState.Walk;
            }

            break;
         case BattleState.ShockwaveAttack:
            elapsedTime += Time.deltaTime;

            // Only the stop animation plays here; currentState stays ShockwaveAttack until
            // something else, such as AttackAnimationFinish, sets Walk.
            if(elapsedTime > shockwaveAttackDuration)
            {
               elapsedTime = 0;
               animator.Play("ShockwaveAttackStop");
            }
            break;
         case BattleState.SpinAttack:
            // A spin has a wind-up before StartSpinAttackMovement sets isOnSpinningAttack. During
            // it the timer is paused and FixedUpdate does not move the boss.
            if (isOnSpinningAttack)
            {
               elapsedTime += Time.deltaTime;
               // The indicator reaches full size 0.1 s before the spin ends. With
               // spinAttackDuration 3, it is at half size at 1.45 s, and Lerp clamps it at full
               // from 2.9 s on.
               spinAttackCircleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedTime/(spinAttackDuration - 0.1f));

               if (elapsedTime > spinAttackDuration)
               {
                  isOnSpinningAttack = false;
                  rigidBody.velocity = Vector2.zero;
                  soundEffectsManager.StopLoopSound();
                  // Removes the movement speed bonus that DecideNextAttack added when it chose the
                  // spin.
                  DecreaseStatus(StatName.MovementSpeed, spinAttackMovementSpeedBonus);
                  elapsedTime = 0;
                  animator.Play("SpinAttackStop");
               }
            }
            break;
         case BattleState.CommandAttack:
            if (isChargingCommandGroundPound)
            {
               elapsedTime += Time.deltaTime;
               commandAttackCircleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedTime / commandAttackDuration);

               if (elapsedTime > commandAttackDuration)
               {
                  elapsedTime = 0;
                  // Only the charge flag is cleared here; the return to Walk and the resumption of
                  // waves happen in CommandAttackFinished.
                  isChargingCommandGroundPound = false;
               }
            }
            break;
         case BattleState.MusicAttack:
            elapsedTime += Time.deltaTime;

            if(elapsedTime > musicAttackDuration)
            {
               elapsedTime = 0;
               AttackAnimationFinish();
            }
            break;
         case BattleState.Walk:
            DecideNextAttack();
            break;
         case BattleState.Death:
            break;
      }

      // Hurt processing runs in every state, including Spawn and Death.
      ProcessHurt();
   }

   void FixedUpdate()
   {
      switch (currentState)
      {
         case BattleState.SpinAttack:
            if (isOnSpinningAttack)
            {
               enemyMovement.Move();
            }
            break;
         case BattleState.Walk:
            enemyMovement.Move();
            break;
      }
   }

   private void DecideNextAttack()
   {
      elapsedTime += Time.deltaTime;
      
      if(elapsedTime > timeBetweenAttacks)
      {
         elapsedTime = 0;
         // This check comes before the weighted pick, so when the count is reached the command
         // attack always wins and the counter restarts.
         if (amountOfAttacks >= attacksUntilExplosiveCommand)
         {
            amountOfAttacks = 0;
            animator.Play("CommandAttack");
            // Waves stay stopped until CommandAttackFinished resumes them.
            StageManager.instance.waveManager.StopWaves();
            CommandEnemiesToExplode();
            isChargingCommandGroundPound = true;
            currentState = BattleState.CommandAttack;
            
            return;
         }

         float totalWeight = 0f;

         int selectedAttackIndex = 0;

         for (int i = 0; i < attackWeights.Count; i++)
         {
            totalWeight += attackWeights[i];
         }

         // Random.Range with floats can return totalWeight itself, and no entry then passes the <
         // test, so the index stays 0. Example: weights 1, 2, 3, 4 give a total of 10; a roll of
         // 3.5 passes the sums 1 and 3 and stops at 6, selecting index 2, the spin.
         float randomValue = Random.Range(0f, totalWeight);
         float accumulatedWeight = 0f;

         for (int i = 0; i < attackWeights.Count; i++)
         {
            accumulatedWeight += attackWeights[i];
            if (randomValue < accumulatedWeight)
            {
               selectedAttackIndex = i;
               break;
            }
         }

         if(selectedAttackIndex == 1)
         {
            if (alreadyUsedShockwave)
            {
               // Setting the timer to the full interval makes the next frame's check pass at once,
               // so a blocked shockwave is re-rolled right away instead of waiting a whole
               // interval.
               elapsedTime = timeBetweenAttacks;
               return;
            }

            amountOfAttacks++;
            animator.Play("ShockwaveAttackStart");
            currentState = BattleState.ShockwaveAttack;
            alreadyUsedShockwave = true;
            return;
         }

         if(selectedAttackIndex == 2)
         {
            amountOfAttacks++;
            animator.Play("SpinAttackStart");
            currentState = BattleState.SpinAttack;
            IncreaseStatus(StatName.MovementSpeed, spinAttackMovementSpeedBonus);
            alreadyUsedShockwave = false;
            return;
         }
         if (selectedAttackIndex == 3)
         {
            amountOfAttacks++;
            animator.Play("MusicAttack");
            currentState = BattleState.MusicAttack;
            SpawnEnemies();
            BuffEnemies();
            alreadyUsedShockwave = false;
         }
      }
   }

   private void StartSpinAttackMovement()
   {
      // The guard keeps repeated calls from restarting the loop sound or the loop animation.
      if (!isOnSpinningAttack)
      {
         soundEffectsManager.PlayLoopSound("event:/SFX/Enemies/Maligdrum/Spin");
         spinAttackDamageIndicator.SetActive(true);
         isOnSpinningAttack = true;
         animator.Play("SpinAttackLoop");
      }
   }

   private void SpawnShockWave()
   {
      CameraShake.instance.ShakeCamera(CameraShakeType.Strong);
      Animator anim = Instantiate(shockwavePrefab, transform.position, Quaternion.identity).GetComponent<Animator>();
      anim.speed = 0.6f;
   }

   private void CastMusicMagic()
   {
      // A random point inside a circle of projectileSummonRadius around the player's current
      // position.
      Vector2 target = new Vector2(characterTransform.position.x, characterTransform.position.y) + Random.insideUnitCircle * projectileSummonRadius;
      Instantiate(musicMagicPrefab, target, Quaternion.identity);
   }

   private void CommandEnemiesToExplode()
   {
      // The large radius takes in every collider on the Enemy layer; only those carrying a
      // Maligprey are commanded.
      Collider2D[] myEnemies = Physics2D.OverlapCircleAll(transform.position, 500f, LayerMask.GetMask("Enemy"));
      foreach (var item in myEnemies)
      {
         // The 500 radius takes in every collider on the Enemy layer, but only those with a
         // Maligprey component are commanded.
         if (item.TryGetComponent(out Maligprey prey))
         {
            prey.StartExplosionDance();
         }
      }
   }

   private void SpawnEnemies()
   {
      for (int i = 0; i < enemySpawnAmount; i++)
      {
         int index = Random.Range(0, maligpreyPrefabs.Count);
         StageManager.instance.SpawnSpecificEnemy(maligpreyPrefabs[index]);
      }
   }

   private void BuffEnemies()
   {
      Collider2D[] myEnemies = Physics2D.OverlapCircleAll(transform.position, 500f, LayerMask.GetMask("Enemy"));
      foreach (var item in myEnemies)
      {
         // The same buff copy is applied to every collider found on the Enemy layer, which
         // includes the boss itself when it is on that layer.
         item.GetComponent<Enemy>().ApplyStatusEffect(maligdrumBuff);
      }
   }
   private void CommandAttackFinished()
   {
      StageManager.instance.waveManager.ResumeWaves();
      animator.Play("Walk");
      currentState = BattleState.Walk;
   }

   private void AttackAnimationFinish()
   {
      animator.Play("Walk");
      spinAttackDamageIndicator.SetActive(false);
      currentState = BattleState.Walk;
   }

   private void ShowBossName()
   {
      GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
   }

   public override void ProcessDeath()
   {
      spinAttackDamageIndicator.SetActive(false);
      healthBar.Vanish();
      healthBar = null;
      soundEffectsManager.StopLoopSound();
      // Switching to Death here stops Update from touching healthBar, which is null from the line
      // above.
      currentState = BattleState.Death;
      StageManager.instance.NotifyAreaBossEnemyDeath();
      statusEffectManager.ReactToEnemyDeath();
      animator.Play("Death");
   }

   private void DeathAnimationFinished()
   {
      dropSystem.DropItems(false);
      StageManager.instance.SpawnEndOfStageChest(transform);
      // The defeated state is saved only when the difficulty is not Easy.
      if (GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy)
      {
         SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
      }
      StageManager.instance.AreaBossDeathAnimationFinished();
      StageManager.instance.PlayLastBossDeathEffect(transform);
      Destroy(gameObject);
   }

   private enum BattleState
   {
      Spawn,
      ShockwaveAttack,
      SpinAttack,
      MusicAttack,
      CommandAttack,
      Walk,
      Death
   }
}
