/*
 * Runs the Chef player character. Each frame it advances invulnerability and serve timers, aims at
 * the cursor and, when the skill manager reports auto mode, tries the special skill, while
 * FixedUpdate moves the body. The special skill, Serve, is gated by canUseServe, which UnlockServe
 * and LockServe toggle together with the special-attack indicator. Using it freezes the Chef,
 * plays ServeSuccess, makes it invulnerable and captures bistro stacks for Serve.ProcessServe.
 * Clothing skills feed setters here that change dashing (a spawned retreat object, a swirling
 * knife) and a capped block-chance buff, while the Learn/Increase/Get/Is members only store flags
 * and levels for other code to query.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;

public class Chef : Character
{
    public GameObject serveParticle;

    public ServeDamageCollider serveDamageCollider;

    public GameObject swirlingKnifePrefab;

    /// <summary>
    /// Replaced in Start by its own copy. The swirling knife spawned on dash carries that copy at a
    /// chance of 1.
    /// </summary>
    public ChoppedDebuff choppedDebuff;

    /// <summary>
    /// The learned flags and the levels below are plain stored state; this class only sets, raises
    /// and returns them and applies no effect from them.
    /// </summary>
    [SerializeField] protected bool overcookedLearned = false;

    [SerializeField] protected bool saltInWoundLearned = false;

    [SerializeField] protected bool liquidNitrogenLearned = false;

    [SerializeField] protected bool stickySugarLearned = false;

    /// <summary>
    /// Gates Serve: true from UnlockServe until the skill is used or LockServe runs. It starts
    /// false, so the indicator begins empty.
    /// </summary>
    protected bool canUseServe = false;

    /// <summary>
    /// True from UseSpecialSkill until serveAnimationTimer passes serveAnimationDuration.
    /// </summary>
    protected bool isUsingServe = false;
    /// <summary>
    /// While set, DoDamageToCharacter drops all damage; ProcessServeInvulnerability clears it after
    /// serveInvulnerabilityDelay seconds.
    /// </summary>
    protected bool isInvulnerableAfterServe = false;

    /// <summary>
    /// Both timers start on the same frame, so with 2.5 against 1.32 the Chef stays untouchable
    /// about 1.18 s after the serve state ends.
    /// </summary>
    protected float serveInvulnerabilityDelay = 2.5f;
    protected float serveInvulnerabilityTimer = 0f;

    protected float serveAnimationDuration = 1.32f;
    protected float serveAnimationTimer = 0f;

    /// <summary>
    /// Levels start at 1 and the Increase methods raise them with no upper bound.
    /// </summary>
    [SerializeField] protected int overcookedLevel = 1;

    [SerializeField] protected int saltInWoundLevel = 1;

    [SerializeField] protected int liquidNitrogenLevel = 1;

    [SerializeField] protected int stickySugarLevel = 1;

    /// <summary>
    /// Read from ServeCheckManager when Serve starts and passed to Serve.ProcessServe when the
    /// animation finishes.
    /// </summary>
    private int bistroStacksAccumulated = 0;

    /// <summary>
    /// Set by CookingRetreat; when non-null, a copy is spawned at the Chef's position on each dash.
    /// </summary>
    private GameObject cookingRetreatPrefab = null;
    /// <summary>
    /// Cap on currentChefsResilienceBuff, set from the ChefsResilience level.
    /// </summary>
    private float maxBlockChanceFromBistro = 0f;
    /// <summary>
    /// Block chance tracked by ApplyChefsResilience and subtracted as a whole by
    /// RemoveChefsResilience.
    /// </summary>
    private float currentChefsResilienceBuff = 0f;

    /// <summary>
    /// Turns for the dash knife; 0 means no knife is spawned.
    /// </summary>
    private int cookingOnTheGoRotations = 0;

    private void Awake()
    {
        characterClass = CharacterClass.Chef;
    }

    private void Start()
    {
        // Swaps the assigned debuff for a copy made by Instantiate, so the knives this Chef spawns
        // share that copy rather than the assigned object.
        choppedDebuff = Instantiate(choppedDebuff);
    }

    protected override void InitializeActionsUI()
    {
        base.InitializeActionsUI();
        // Empties the special-attack indicator to match canUseServe starting false.
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 0f, 0);
    }


    private void Update()
    {
        // Nothing runs until the character is initialized, so timers and auto skills stay idle
        // before that.
        if (!isInitialized)
        {
            return;
        }

        ProcessAfterEventInvulnerability();
        CheckAnimation();

        LookAtCursor();

        hurtManager.ProcessInvulnerability();

        ProcessAfterLevelUpInvulnerability();

        ProcessServeInvulnerability();

        ProcessServeTimer();

        // In auto mode the skill is attempted every frame; canUseServe makes it fire once per
        // unlock.
        if (skillManager.IsSpecialSkillAuto())
        {
            UseSpecialSkill();
        }
    }

    private void FixedUpdate()
    {
        if (!isInitialized)
        {
            return;
        }
        characterMovement.Move();
    }

    public void LearnOvercooked()
    {
        overcookedLearned = true;
    }

    public void IncreaseOvercookedLevel()
    {
        overcookedLevel++;
    }

    public int GetOvercookedLevel()
    {
        return overcookedLevel;
    }

    public bool IsOvercookedLearned()
    {
        return overcookedLearned;
    }

    public void LearnSaltInWound()
    {
        saltInWoundLearned = true;
    }

    public void IncreaseSaltInWoundLevel()
    {
        saltInWoundLevel++;
    }

    public int GetSaltInWoundLevel()
    {
        return saltInWoundLevel;
    }

    public bool IsSaltInWoundLearned()
    {
        return saltInWoundLearned;
    }

    public void LearnLiquidNitrogen()
    {
        liquidNitrogenLearned = true;
    }

    public bool IsLiquidNitrogenLearned()
    {
        return liquidNitrogenLearned;
    }

    public void IncreaseLiquidNitrogenLevel()
    {
        liquidNitrogenLevel++;
    }

    public int GetLiquidNitrogenLevel()
    {
        return liquidNitrogenLevel;
    }

    public void LearnStickySugar()
    {
        stickySugarLearned = true;
    }

    public void IncreaseStickySugarLevel()
    {
        stickySugarLevel++;
    }

    public int GetStickySugarLevel()
    {
        return stickySugarLevel;
    }

    public bool IsStickySugarLearned()
    {
        return stickySugarLearned;
    }

    public void UnlockServe()
    {
        canUseServe = true;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 1f, 0);
    }

    public void LockServe() {
        canUseServe = false;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 0f, 0);
    }

    /// <summary>
    /// Drops the hit entirely, knockback included, while the post-serve flag is set; otherwise
    /// defers to Character.
    /// </summary>
    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3f)
    {
        if (isInvulnerableAfterServe)
        {
            return;
        }
        
        base.DoDamageToCharacter(amount, damageOriginPosition, knockbackStrength);
    }

    private void ProcessServeInvulnerability()
    {
        if (isInvulnerableAfterServe)
        {
            serveInvulnerabilityTimer += Time.deltaTime;
            // Strictly greater, so the flag clears on the first frame the accumulated time passes
            // the delay. The timer resets for the next serve.
            if (serveInvulnerabilityTimer > serveInvulnerabilityDelay) {
                serveInvulnerabilityTimer = 0f;
                isInvulnerableAfterServe = false;
                characterStatus.isInvulnerable = false;
            }
        }
    }

    private void ProcessServeTimer()
    {
        if (isUsingServe)
        {
            serveAnimationTimer += Time.deltaTime;
            // Ends the serve state by elapsed time, releasing immobilization and the skill flags.
            if (serveAnimationTimer > serveAnimationDuration)
            {
                serveAnimationTimer = 0f;
                isUsingServe = false;
                characterStatus.isInSpecialAnimation = false;
                characterStatus.isImmobilized = false;
                characterStatus.isUsingSkill = false;
            }
        }
    }

    public override void OnDash(InputAction.CallbackContext context)
    {
        // Acts only on the performed phase and only when a dash could start. The charge release
        // and spawns happen before PerformDash.
        if (context.performed && !characterMovement.IsDashOnCooldown() && !characterStatus.isDashing)
        {
            if (currentSkillBeingCharged != null)
            {
                ReleasedSkillCharge();
            }
            if (cookingRetreatPrefab != null)
            {
                Instantiate(cookingRetreatPrefab, transform.position, Quaternion.identity);
            }
            // Knife starts at 0 degrees and makes cookingOnTheGoRotations turns.
            if (cookingOnTheGoRotations > 0)
            {
                SpawnSwirlingKnife(0f);
            }
            characterMovement.PerformDash();
        }
    }

    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        base.OnSpecialSkill(context);
        // In auto mode Update already calls UseSpecialSkill, so input triggers it only in manual
        // mode.
        if (!skillManager.IsSpecialSkillAuto())
        {
            UseSpecialSkill();
        }
    }

    public override void UseSpecialSkill()
    {
        if (canUseServe)
        {
            // Any of these states blocks the serve and leaves canUseServe set, so it can be tried
            // again later.
            if (characterStatus.isDashing || characterStatus.isLevelingUp || characterStatus.isDead || characterStatus.isInSpecialAnimation || characterStatus.isEndingStage || characterStatus.isStunned || characterStatus.isGamePaused)
            {
                return;
            }
            // Stacks are captured before ResetServeCheck, so the amount reached before this serve
            // is what ServeAnimationFinished passes on.
            bistroStacksAccumulated = ServeCheckManager.instance.GetAmountOfStacks();
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 0f, 0);
            ServeCheckManager.instance.ResetServeCheck();

            canUseServe = false;
            isUsingServe = true;    
            characterStatus.isInSpecialAnimation = true;
            characterStatus.isImmobilized = true;

            // Stops the body at once; isImmobilized keeps it still for the animation.
            rigidBody.velocity = Vector2.zero;

            animator.Play("ServeSuccess");
            isInvulnerableAfterServe = true;
            characterStatus.isInvulnerable = true;
        }
    }

    //This is the final step when initiating serve
    private void ServeAnimationFinished()
    {
        // Runs Serve.ProcessServe with the Chef's transform, current stats, active skills and
        // captured stacks, then lifts the animation locks. isInvulnerableAfterServe is set again,
        // and its own timer ends it.
        serveParticle.SetActive(true);
        (skillManager.GetSpecialSkill() as Serve).ProcessServe(transform, currentStats, skillManager.GetActiveSkills(), bistroStacksAccumulated);
        characterStatus.isInSpecialAnimation = false;
        characterStatus.isImmobilized = false;
        isInvulnerableAfterServe = true;
        characterStatus.isUsingSkill = false;
    }

    public void SetCookingRetreat(GameObject retreatPrefab)
    {
        cookingRetreatPrefab = retreatPrefab;
    }

    public void SetChefsResilienceMaxValue(float value)
    {
        maxBlockChanceFromBistro = value;
    }

    public void ApplyChefsResilience()
    {
        // Each call adds 0.05 to the tracker and to BlockChance until the cap is passed. For
        // example, with a cap of 0.12 the third call reaches 0.15, so the tracker is clamped to
        // 0.12 and BlockChance is not raised that time.
        currentChefsResilienceBuff += 0.05f;
        if (currentChefsResilienceBuff > maxBlockChanceFromBistro)
        {
            currentChefsResilienceBuff = maxBlockChanceFromBistro;
            return;
        }
        IncreaseStatus(StatName.BlockChance, 0.05f, true);
    }

    public void RemoveChefsResilience() {
        // Removes the whole tracked amount and restarts the count from zero.
        DecreaseStatus(StatName.BlockChance, currentChefsResilienceBuff);
        currentChefsResilienceBuff = 0f;
    }

    public void SetCookingOnTheGoRotations(int value)
    {
        cookingOnTheGoRotations = value;
    }

    private void SpawnSwirlingKnife(float initialRotation)
    {
        Transform playerTransform = transform;
        // Spawned 0.16 above the Chef. Damage is 15% of the current weapon's damage rounded up (20
        // gives 3), and the knife sweeps one full turn from initialRotation.
        SwirlingKnife knife = Instantiate(swirlingKnifePrefab, new Vector3(playerTransform.position.x, playerTransform.position.y + 0.16f, 0f), Quaternion.identity).GetComponent<SwirlingKnife>();
        knife.SetParameters(Mathf.CeilToInt(characterAttack.GetCurrentWeapon().weaponDamage * 0.15f), currentStats.critChance, 1f, initialRotation, initialRotation + 360f, playerTransform, cookingOnTheGoRotations,
            false);
        knife.skillDamageCollider.SetStatusEffect(choppedDebuff, 1f, false);
    }
}
