/*
 * Drives a boss enemy through a state machine with a timed spawn phase, a walking phase that picks
 * weighted random attacks, three attack phases and death. Update advances timers and states,
 * FixedUpdate walks the boss or pins it to the player during a jump, and ProcessHurt runs every
 * frame in every state. Methods such as SpawnTentacles, FireProjectile, StartJumpMovement and
 * AttackAnimationFinish have no caller in the class and act only when invoked from outside it.
 * AttackAnimationFinish is the only path from an attack back to Walk. Spawned tentacles are kept
 * in a list so the boss's death can kill them too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class GreatMaligtopus : Enemy
{
    public GameObject bossHealthBarPrefab;

    public GameObject smallExplosionPrefab;

    public GameObject projectilePrefab;

    public GameObject tentaclePrefab;
    [HideInInspector]
    public List<float> attackWeights = new List<float>();

    public LocalizedString localizedBossName;

    public Collider2D myCollider;

    public Collider2D touchDamageCollider;

    public SoundEffectsManager soundEffectsManager;

    public float timeToFinishSpawnAnimation;

    public float timeBetweenAttacks;

    public float tentacleAttackDuration;

    /// <summary>
    /// Derived in Awake from projectileAmount rather than set in the Inspector.
    /// </summary>
    private float projectileAttackDuration;

    public int projectileAmount;

    public int tentacleAmount;

    public float tentacleSummonRadius;

    public float projectileSummonRadius;

    private float elapsedTime;

    private Transform characterTransform;

    private bool isJumpAttackFollowingPlayer;

    /// <summary>
    /// Grows with each SpawnTentacles call and is never cleared. Entries for destroyed tentacles
    /// compare equal to null in Unity, which ProcessDeath checks before using them.
    /// </summary>
    private List<GreatMaligtopusTentacle> tentacles = new List<GreatMaligtopusTentacle>();

    private AreaBossHealthBar healthBar;

    private BossNames bossName;

    private BattleState currentState;

    private enum BattleState
    {
        Spawn,
        TentacleAttack,
        JumpAttack,
        ProjectileAttack,
        Walk,
        Death
    }

    private void OnDisable()
    {
        // Stopping the loop here and in OnDestroy keeps the walk loop from outliving the boss,
        // whether it is disabled or destroyed.
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void Awake()
    {
        InitializeEnemy();
        // Cached once, because jump, tentacle and projectile positions are all taken from the
        // player.
        characterTransform = StageManager.instance.player.transform;
        currentState = BattleState.Spawn;
        // Adds half a second per projectile to a half-second base. For example, 4 projectiles give
        // 0.5 + 4 * 0.5 = 2.5 seconds.
        projectileAttackDuration = 0.5f + (float)projectileAmount * 0.5f;
        healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
        healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
    }

    public string GetBossName()
    {
        return localizedBossName.GetLocalizedString();
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (currentState != BattleState.Death)
        {
            // Fill is the health fraction, so 750 of 1000 health gives 0.75. ProcessDeath sets
            // healthBar to null, which is why the Death state is excluded above.
            healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
        }
        switch (currentState)
        {
            case BattleState.Spawn:
                elapsedTime += Time.deltaTime;
                // The walk loop sound and Walk animation start only once the spawn time has
                // passed, together with the stage's spawn-finished notice.
                if (elapsedTime > timeToFinishSpawnAnimation)
                {
                    elapsedTime = 0f;
                    CameraShake.instance.StopShakingCamera();
                    StageManager.instance.AreaBossSpawnAnimationFinished();
                    soundEffectsManager.PlayLoopSound("event:/SFX/Enemies/Maligtopus/Walk");
                    animator.Play("Walk");
                    currentState = BattleState.Walk;
                }
                break;
            case BattleState.TentacleAttack:
                elapsedTime += Time.deltaTime;
                // Only the stop animation is played here. The state stays TentacleAttack, with the
                // timer restarting from zero, until AttackAnimationFinish switches to Walk.
                if (elapsedTime > tentacleAttackDuration)
                {
                    elapsedTime = 0f;
                    animator.Play("TentacleAttackStop");
                }
                break;
            case BattleState.ProjectileAttack:
                elapsedTime += Time.deltaTime;
                if (elapsedTime > projectileAttackDuration)
                {
                    elapsedTime = 0f;
                    animator.Play("ProjectileAttackStop");
                }
                break;
            case BattleState.Walk:
                DecideNextAttack();
                break;
            case BattleState.Death:
                break;
        }
        // Runs in every state, including Spawn and Death.
        ProcessHurt();
    }

    private void FixedUpdate()
    {
        switch (currentState)
        {
            case BattleState.JumpAttack:
                if (isJumpAttackFollowingPlayer)
                {
                    // Done in FixedUpdate, so while the flag is set the boss lands wherever the
                    // player is on each physics step.
                    base.transform.position = characterTransform.position;
                }
                break;
            case BattleState.Walk:
                enemyMovement.Move();
                break;
        }
    }

    /// <summary>
    /// Spends timeBetweenAttacks walking, then picks an attack by roulette over attackWeights. For
    /// example, with weights [1, 2, 1, 1] the total is 5, and a roll of 2.4 fails against 1 but
    /// passes against 1 + 2 = 3, so index 1 starts the tentacle attack.
    /// </summary>
    private void DecideNextAttack()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0f;
            float totalWeight = 0f;
            int chosenAttack = 0;
            for (int i = 0; i < attackWeights.Count; i++)
            {
                totalWeight += attackWeights[i];
            }
            // The float roll can equal totalWeight, and an empty list gives a total of 0. In both
            // cases no strict comparison passes, chosenAttack stays 0 and the boss keeps walking,
            // with the timer already reset.
            float randomValue = Random.Range(0f, totalWeight);
            float cumulativeWeight = 0f;
            for (int j = 0; j < attackWeights.Count; j++)
            {
                cumulativeWeight += attackWeights[j];
                if (randomValue < cumulativeWeight)
                {
                    chosenAttack = j;
                    break;
                }
            }
            // The walk loop sound is stopped only when an attack really starts.
            switch (chosenAttack)
            {
                case 1:
                    soundEffectsManager.StopLoopSound();
                    animator.Play("TentacleAttackStart");
                    currentState = BattleState.TentacleAttack;
                    break;
                case 2:
                    soundEffectsManager.StopLoopSound();
                    animator.Play("JumpAttack");
                    currentState = BattleState.JumpAttack;
                    break;
                case 3:
                    soundEffectsManager.StopLoopSound();
                    animator.Play("ProjectileAttackStart");
                    currentState = BattleState.ProjectileAttack;
                    break;
            }
        }
    }

    private void StartJumpMovement()
    {
        // Turns on the position pinning that FixedUpdate applies in the JumpAttack state.
        isJumpAttackFollowingPlayer = true;
    }

    private void StopFollowingPlayer()
    {
        isJumpAttackFollowingPlayer = false;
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

    private void FireProjectile()
    {
        Vector2 playerPosition = new Vector2(characterTransform.position.x, characterTransform.position.y);
        // Spawns one projectile per call at a random point inside a circle of
        // projectileSummonRadius around the player.
        Vector2 spawnPosition = playerPosition + Random.insideUnitCircle * projectileSummonRadius;
        Object.Instantiate(projectilePrefab, spawnPosition, Quaternion.identity);
    }

    private void SpawnTentacles()
    {
        soundEffectsManager.PlaySound("event:/SFX/Enemies/Maligtopus/Tentacle_Prepare");
        // Each tentacle gets its own random point within tentacleSummonRadius of the player, so
        // the tentacles can overlap.
        for (int i = 0; i < tentacleAmount; i++)
        {
            Vector2 playerPosition = new Vector2(characterTransform.position.x, characterTransform.position.y);
            Vector2 spawnPosition = playerPosition + Random.insideUnitCircle * tentacleSummonRadius;
            GameObject tentacleObject = Object.Instantiate(tentaclePrefab, spawnPosition, Quaternion.identity);
            GreatMaligtopusTentacle tentacle = tentacleObject.GetComponent<GreatMaligtopusTentacle>();
            tentacles.Add(tentacle);
        }
    }

    private void AttackAnimationFinish()
    {
        // Restarts the walk animation and its loop sound, which DecideNextAttack stopped when the
        // attack began.
        animator.Play("Walk");
        soundEffectsManager.PlayLoopSound("event:/SFX/Enemies/Maligtopus/Walk");
        currentState = BattleState.Walk;
    }

    private void ShowBossName()
    {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    /// <summary>
    /// Clears the health bar first so that Update stops writing to it. The state is then set to
    /// Death, so Update and FixedUpdate drive nothing more, and any tentacles still alive play
    /// their stage-end death.
    /// </summary>
    public override void ProcessDeath()
    {
        healthBar.Vanish();
        healthBar = null;
        soundEffectsManager.StopLoopSound();
        currentState = BattleState.Death;
        for (int i = 0; i < tentacles.Count; i++)
        {
            if (tentacles[i] != null)
            {
                tentacles[i].ProcessStageEndDeath();
            }
        }
        StageManager.instance.NotifyAreaBossEnemyDeath();
        statusEffectManager.ReactToEnemyDeath();
        animator.Play("Death");
    }

    private void DeathAnimationFinished()
    {
        dropSystem.DropItems(false);
        StageManager.instance.SpawnEndOfStageChest(base.transform);
        // The defeat is saved for the chosen class only on settings other than Easy.
        if (GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy)
        {
            SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
        }
        StageManager.instance.AreaBossDeathAnimationFinished();
        StageManager.instance.PlayLastBossDeathEffect(base.transform);
        // Destroying the object also triggers OnDestroy, which stops the loop sound again.
        Object.Destroy(base.gameObject);
    }
}
