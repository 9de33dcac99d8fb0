/*
 * Drives a flying boss through spawn, walking, four attack states and death. Walking picks
 * weighted random attacks, and every tenth regular attack is followed by a forced screen-wide
 * attack. That attack fires a timed series once StartScreenWideAttacks is called and reuses one
 * ScreenWideAttack object, moving it to the player each time. Projectile attacks end on a timer in
 * Update. The wind and laser attacks, like the screen-wide series, return to Walk only through
 * AttackAnimationFinish. A coroutine started after spawn shows a one-time tutorial, and death
 * saves progress before destroying the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class Maleagle : Enemy
{
    public GameObject bossHealthBarPrefab;

    public GameObject projectilePrefab;

    public GameObject windVaccumProjectilePrefab;
    [HideInInspector]
    public List<float> attackWeights = new List<float>();

    public GameObject screenWideAttackPrefab;

    /// <summary>
    /// Kept between steps of one screen-wide series and cleared after its last step, so the next
    /// series instantiates a new one.
    /// </summary>
    private ScreenWideAttack currentScreenWideAttack;

    private bool canSummonScreenWideAttacks;

    /// <summary>
    /// Counts the steps of the current screen-wide series and resets to 0 after the final one.
    /// </summary>
    private int screenWideAttacksPerformed;

    public LocalizedString localizedBossName;

    public Collider2D myCollider;

    public Collider2D touchDamageCollider;

    public RangedAttackManager projectileManager;

    public Transform firingPoint;

    public SoundEffectsManager soundEffectsManager;

    public GameObject unavoidableAttackTutorialPrefab;

    public float timeToFinishSpawnAnimation;

    public float timeBetweenAttacks;

    public float projectileAttackDuration;

    public float timeBetweenScreenWideAttacks;

    public int screenWideAttackAmount;

    public float offsetAngle;

    /// <summary>
    /// Records which angle AdaptFeatherAngle applied last. It starts false, so the first call
    /// applies offsetAngle.
    /// </summary>
    private bool isOffsetProjectile;

    private float elapsedTime;

    public float windVaccumDuration;

    private Transform characterTransform;

    /// <summary>
    /// Regular attacks started since the last screen-wide attack.
    /// </summary>
    private int attackCounter;

    private AreaBossHealthBar healthBar;

    private BattleState currentState;

    /// <summary>
    /// Fixed to this boss, used as the key when its defeat is saved.
    /// </summary>
    private BossNames bossName = BossNames.Maleagle;

    private enum BattleState
    {
        Spawn,
        ScreenWideAttack,
        LaserAttack,
        ProjectileAttack,
        WindVaccumAttack,
        Walk,
        Death
    }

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
        // The projectile manager needs the status, animator and rigidbody prepared by
        // InitializeEnemy, so this call must follow it.
        projectileManager.Initialize(enemyStatus, animator, rigidBody);
        currentState = BattleState.Spawn;
        healthBar = GameplayUIManager.instance.SpawnBossHealthBarUI(bossHealthBarPrefab).GetComponent<AreaBossHealthBar>();
        healthBar.UpdateBossNameText(localizedBossName.GetLocalizedString());
    }

    public string GetBossName()
    {
        return localizedBossName.GetLocalizedString();
    }

    private void Update()
    {
        if (currentState != BattleState.Death)
        {
            // ProcessDeath nulls healthBar, which is why the Death state is excluded here.
            healthBar.UpdateHealthBarFill((float)healthManager.currentHealth / (float)healthManager.maxHealth);
        }
        switch (currentState)
        {
            case BattleState.Spawn:
                elapsedTime += Time.deltaTime;
                if (elapsedTime > timeToFinishSpawnAnimation)
                {
                    elapsedTime = 0f;
                    CameraShake.instance.StopShakingCamera();
                    StageManager.instance.AreaBossSpawnAnimationFinished();
                    // The tutorial check is deferred through a coroutine so it runs two seconds
                    // later.
                    StartCoroutine(ShowTutorial());
                    animator.Play("Walk");
                    currentState = BattleState.Walk;
                }
                break;
            case BattleState.ScreenWideAttack:
                {
                    // Time does not build up until StartScreenWideAttacks sets the flag, so the
                    // first step comes one full interval after that call.
                    if (!canSummonScreenWideAttacks)
                    {
                        break;
                    }
                    elapsedTime += Time.deltaTime;
                    if (!(elapsedTime > timeBetweenScreenWideAttacks))
                    {
                        break;
                    }
                    elapsedTime = 0f;
                    screenWideAttacksPerformed++;
                    // The count is checked after the increment, so the series has
                    // screenWideAttackAmount + 1 steps. With an amount of 3, steps 1 to 3 pass
                    // false and step 4 passes true and stops the series.
                    if (screenWideAttacksPerformed > screenWideAttackAmount)
                    {
                        PerformScreenWideAttack(true);
                        screenWideAttacksPerformed = 0;
                        canSummonScreenWideAttacks = false;
                        animator.Play("ScreenWideAttackStop");
                        currentScreenWideAttack = null;
                        break;
                    }
                    PerformScreenWideAttack(false);
                    break;
                }
            case BattleState.ProjectileAttack:
                elapsedTime += Time.deltaTime;
                if (elapsedTime > projectileAttackDuration)
                {
                    elapsedTime = 0f;
                    // Unlike the other attacks, the projectile attack ends on this timer by
                    // calling AttackAnimationFinish directly.
                    AttackAnimationFinish();
                }
                break;
            case BattleState.WindVaccumAttack:
                elapsedTime += Time.deltaTime;
                if (elapsedTime > windVaccumDuration)
                {
                    elapsedTime = 0f;
                    // Only the stop animation is played here. The state stays WindVaccumAttack,
                    // with the timer restarting, until AttackAnimationFinish switches to Walk.
                    animator.Play("WindVaccumAttackStop");
                }
                break;
            case BattleState.Walk:
                DecideNextAttack();
                break;
            case BattleState.Death:
                break;
        }
        ProcessHurt();
    }

    private void FixedUpdate()
    {
        // The boss moves only while walking. There is no LaserAttack case in Update, so that state
        // waits for AttackAnimationFinish.
        if (currentState == BattleState.Walk)
        {
            enemyMovement.Move();
        }
    }

    private void DecideNextAttack()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeBetweenAttacks)
        {
            elapsedTime = 0f;
            // After 10 regular attacks, the next decision is always the screen-wide attack and
            // skips the weighted roll.
            if (attackCounter >= 10)
            {
                attackCounter = 0;
                soundEffectsManager.StopLoopSound();
                soundEffectsManager.PlaySound("event:/SFX/Enemies/Maleagle/Pre_Attack_Roar");
                animator.Play("ScreenWideAttackStart");
                currentState = BattleState.ScreenWideAttack;
                return;
            }
            float totalWeight = 0f;
            int chosenAttack = 0;
            for (int i = 0; i < attackWeights.Count; i++)
            {
                totalWeight += attackWeights[i];
            }
            // The float roll can equal totalWeight, and an empty list gives a total of 0. Either
            // way no comparison passes and index 0 stays chosen, so a projectile attack starts.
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
            switch (chosenAttack)
            {
                case 0:
                    // Every regular attack counts toward the forced screen-wide attack.
                    attackCounter++;
                    soundEffectsManager.PlaySound("event:/SFX/Enemies/Maleagle/Pre_Attack_Roar");
                    soundEffectsManager.StopLoopSound();
                    animator.Play("ProjectileAttackStart");
                    currentState = BattleState.ProjectileAttack;
                    break;
                case 1:
                    attackCounter++;
                    soundEffectsManager.PlaySound("event:/SFX/Enemies/Maleagle/Pre_Attack_Roar");
                    soundEffectsManager.StopLoopSound();
                    animator.Play("LaserAttackStart");
                    currentState = BattleState.LaserAttack;
                    break;
                case 2:
                    soundEffectsManager.PlaySound("event:/SFX/Enemies/Maleagle/Pre_Attack_Roar");
                    attackCounter++;
                    soundEffectsManager.StopLoopSound();
                    animator.Play("WindVaccumAttackStart");
                    currentState = BattleState.WindVaccumAttack;
                    break;
            }
        }
    }

    private void AttackAnimationFinish()
    {
        animator.Play("Walk");
        // Returns to the walk animation without restarting the loop sound that starting the attack
        // stopped.
        currentState = BattleState.Walk;
    }

    public void StartScreenWideAttacks()
    {
        // Lets the ScreenWideAttack case in Update begin timing its steps.
        canSummonScreenWideAttacks = true;
    }

    public void SpawnWindVortex()
    {
        // Offsets the vortex by up to half a unit in any direction from the player.
        Vector2 offset = Random.insideUnitCircle * 0.5f;
        Object.Instantiate(windVaccumProjectilePrefab, StageManager.instance.player.transform.position + new Vector3(offset.x, offset.y), Quaternion.identity);
    }

    public void AdaptFeatherAngle()
    {
        // Alternates the firing point between no rotation and offsetAngle on each call. For
        // example, with an offsetAngle of 15, successive calls give 15, 0, 15.
        if (isOffsetProjectile)
        {
            isOffsetProjectile = false;
            firingPoint.eulerAngles = new Vector3(0f, 0f, 0f);
        }
        else
        {
            isOffsetProjectile = true;
            firingPoint.eulerAngles = new Vector3(0f, 0f, offsetAngle);
        }
    }

    private void ShowBossName()
    {
        GameplayUIManager.instance.ShowAreaBossNameUI(localizedBossName.GetLocalizedString());
    }

    private void PerformScreenWideAttack(bool isLastAttack)
    {
        // The first step of a series creates the attack at the player, and later steps move that
        // same object to the player's current position.
        if (currentScreenWideAttack == null)
        {
            currentScreenWideAttack = Object.Instantiate(screenWideAttackPrefab, StageManager.instance.player.transform.position, Quaternion.identity).GetComponent<ScreenWideAttack>();
            currentScreenWideAttack.PerformAttack(isLastAttack);
        }
        else
        {
            currentScreenWideAttack.transform.position = StageManager.instance.player.transform.position;
            currentScreenWideAttack.PerformAttack(isLastAttack);
        }
    }

    public override void ProcessDeath()
    {
        // Nulls the health bar so that Update stops writing to it, then switches to Death so no
        // further states run.
        healthBar.Vanish();
        healthBar = null;
        soundEffectsManager.StopLoopSound();
        currentState = BattleState.Death;
        StageManager.instance.NotifyAreaBossEnemyDeath();
        statusEffectManager.ReactToEnemyDeath();
        animator.Play("Death");
    }

    private void DeathAnimationFinished()
    {
        StageManager.instance.SpawnEndOfStageChest(base.transform);
        // The defeat is saved for the chosen class only on settings other than Easy.
        if (GameplayManager.instance.GetCurrentDifficultySetting() != DifficultySetting.Easy)
        {
            SaveStateManager.instance.SaveBossDefeatedState(bossName, GameplayManager.instance.GetChosenClass());
        }
        StageManager.instance.AreaBossDeathAnimationFinished();
        StageManager.instance.PlayLastBossDeathEffect(base.transform);
        SaveStateManager.instance.SaveTraderLevel(2);
        Object.Destroy(base.gameObject);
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

    private IEnumerator ShowTutorial()
    {
        // Realtime waiting ignores Time.timeScale, so the delay still passes while gameplay time
        // is scaled or paused.
        yield return new WaitForSecondsRealtime(2f);
        CheckTutorial();
    }

    private void CheckTutorial()
    {
        // Shows the tutorial only if it has not been seen and a prefab is assigned, then marks it
        // seen so later fights skip it.
        if (!SaveStateManager.instance.IsTutorialAlreadySeen(TutorialTypes.UnavoidableAttack) && unavoidableAttackTutorialPrefab != null)
        {
            GameplayUIManager.instance.ShowTutorial(unavoidableAttackTutorialPrefab);
            SaveStateManager.instance.SetTutorialStatus(TutorialTypes.UnavoidableAttack, true);
        }
    }
}
