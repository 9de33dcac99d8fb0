/*
 * Runs a playable character that charges skills, leaps into a stump smash, spins a whirlwind,
 * gathers lumber and owns a separate hatchet object, on top of the shared Character base.
 * InitializeCharacter must run first: it creates the hatchet, runs base setup, starts the tree
 * spawner and builds the lumber counter, and Update and FixedUpdate do nothing until isInitialized
 * is set. PrepareForChargedSkill lowers movement speed and applies Iron Will. InitiateJump,
 * InitiateChoppingWhirlwind and ReleasedSkillCharge each give that speed back and remove Iron
 * Will. The jump runs in stages: InitiateJump sets state and plays the animation,
 * StartJumpMovement lets FixedUpdate drive the body toward the stored destination,
 * JumpAttackImpact fires the effect and FinishJump restores state. Incoming damage passes a shield
 * check, a random block roll and a health check, and feeds the learned passives Reactive Burst,
 * Payback and Counter Charge.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;

public class Lumberjack : Character
{
    /// <summary>
    /// Range indicators that the Show, Update and Hide methods below switch on, fill and switch
    /// off.
    /// </summary>
    public SkillDurationIndicator campfireIndicator;
    public SkillDurationIndicator whirlwindIndicator;

    public GameObject hatchetPrefab;

    /// <summary>
    /// Jump travel speed; jumpDirection is normalized, so this is the speed the body moves at
    /// during the jump.
    /// </summary>
    public float jumpSpeed;

    /// <summary>
    /// Its layer becomes IgnoreEnvironment for the jump and returns to Player in FinishJump.
    /// </summary>
    public Collider2D characterCollider;
    public LumberjackTreeSpawner treeSpawner;

    /// <summary>
    /// Spawned at every skill charge level in UpdateSkillCharge, and by Reactive Burst after a
    /// block.
    /// </summary>
    public GameObject chargeBurstPrefab;
    public GameObject hatchetSprite;

    /// <summary>
    /// Template buff; ApplyIronWill clones it, so the strength set there does not change this
    /// asset.
    /// </summary>
    public StatBuff blockChanceBuff;
    /// <summary>
    /// SetPaybackBuffStrength replaces this with a configured clone; it is applied on every hit the
    /// character survives once a strength has been set.
    /// </summary>
    public StatBuff paybackBuff;

    public LumberjackDashCollider dashCollider;

    /// <summary>
    /// Set by an as-cast of characterAttack in InitializeCharacter, so it is null when the attack
    /// component has a different type; Counter Charge calls it.
    /// </summary>
    protected LumberjackChargedAttackManager chargedAttackManager;

    /// <summary>
    /// After landing, isInvulnerable stays true until ProcessJumpInvulnerability has counted past
    /// jumpInvulnerabilityDelay.
    /// </summary>
    protected bool isInvulnerableAfterJump = false;
    protected float jumpInvulnerabilityDelay = 0.5f;
    protected float jumpInvulnerabilityTimer = 0f;

    protected float elapsedTime = 0f;

    /// <summary>
    /// isPerformingJump spans the whole jump and switches FixedUpdate away from normal movement;
    /// isJumpMovementActive covers only the travel from StartJumpMovement until arrival.
    /// </summary>
    protected bool isPerformingJump = false;
    protected bool isJumpMovementActive = false;

    protected Vector3 jumpDestination;
    protected Vector3 jumpDirection;

    /// <summary>
    /// Current lumber; every change goes through IncreaseLumber or DecreaseLumber, which refresh
    /// the UI text and the Hoarder's Pride buff.
    /// </summary>
    [SerializeField] protected int lumberAmount;
    protected int maxLumberAmount = 999;

    protected bool isWhirlwindActive = false;
    protected bool isCharging = false;

    /// <summary>
    /// Set by InitiateJump; used at impact and when the jump touches a stage wall.
    /// </summary>
    protected StumpSmashEffect stumpSmashIndicator;

    private LumberAmountUI lumberAmountUI;





    //Bountiful Trees
    private bool isBountifulTreesLearned = false;
    private int bountifulTreesLevel = 1;

    //Iron Will
    private bool isIronWillLearned = false;
    private int ironWillLevel = 1;

    //Super Charged Lumber
    private bool isSuperChargedLumberLearned = false;
    private int superChargedLumberLevel = 1;
    /// <summary>
    /// Starts at 0.1 and rises by 0.1 with each level increase, so two increases give about 0.3.
    /// </summary>
    private float superChargedLumberDamageBuff = 0.1f;
    private bool isSuperChargedLumberActive = false;

    //Hoarders Pride
    private bool isHoardersPrideLearned = false;
    private int hoardersPrideLevel = 1;
    /// <summary>
    /// Derived from lumberAmount by DefineHoardersPrideBuff; it is not set anywhere else.
    /// </summary>
    [SerializeField] private float currentHoardersPrideDamageBuff = 0f;





    [SerializeField] private bool isHatchetAttached = false;
    private Hatchet hatchet;

    private bool counterChargeLearned = false;
    /// <summary>
    /// Zero means Reactive Burst is off; 1, 2 and 3 or more pick the burst size in
    /// DoDamageToCharacter.
    /// </summary>
    private int reactiveBurstLevel = 0;
    /// <summary>
    /// Above zero, surviving a hit applies paybackBuff.
    /// </summary>
    private float paybackBuffStrength = 0f;

    /// <summary>
    /// Stops the looping charge-up sound so it does not keep playing after the character is
    /// disabled or destroyed.
    /// </summary>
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
        characterClass = CharacterClass.Lumberjack;
    }

    /// <summary>
    /// Creates and sets up the hatchet before base setup runs, then starts the tree spawner and
    /// shows the lumber counter with the serialized starting amount.
    /// </summary>
    public override void InitializeCharacter(Camera _mainCamera, Volume postProcessVolume)
    {
        hatchet = Instantiate(hatchetPrefab, transform.position, Quaternion.identity).GetComponent<Hatchet>(); ;
        hatchet.InitializeHatchet(this);

        base.InitializeCharacter(_mainCamera, postProcessVolume);
        treeSpawner.Initialize(this);

        lumberAmountUI = GameplayUIManager.instance.SpawnSpecialUI("SpecialUI/LumberAmount").GetComponent<LumberAmountUI>();
        lumberAmountUI.UpdateAmountText(lumberAmount);

        // Null here if characterAttack is not a LumberjackChargedAttackManager.
        chargedAttackManager = characterAttack as LumberjackChargedAttackManager;
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Waits for initialization, then runs the timers and visual updates once per frame; the jump
    /// invulnerability timer runs last.
    /// </summary>
    private void Update()
    {
        if (!isInitialized)
        {
            return;
        }

        ProcessAfterEventInvulnerability();
        CheckAnimation();
        LookAtCursor();
        ProcessAfterLevelUpInvulnerability();

        hurtManager.ProcessInvulnerability();

        ProcessJumpInvulnerability();
    }

    /// <summary>
    /// Counts up only while the post-jump window is open. With the 0.5 s delay at 60 fps it clears
    /// after about 31 frames, because the check is strictly greater than.
    /// </summary>
    private void ProcessJumpInvulnerability()
    {
        if (isInvulnerableAfterJump)
        {
            jumpInvulnerabilityTimer += Time.deltaTime;

            if (jumpInvulnerabilityTimer > jumpInvulnerabilityDelay)
            {
                jumpInvulnerabilityTimer = 0f;
                isInvulnerableAfterJump = false;

                // Clears the invulnerability that InitiateJump set and FinishJump left in place.
                characterStatus.isInvulnerable = false;
            }
        }
    }

    #region Movement Handling

    public void OnMove(InputAction.CallbackContext context)
    {
        characterMovement.OnMove(context);
    }

    /// <summary>
    /// Runs the hit through an immunity check, a one-hit shield, a random block roll and a health
    /// check, in that order. Blocks and surviving hits both feed Counter Charge.
    /// </summary>
    public override void DoDamageToCharacter(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3)
    {
        // Any of these states drops the hit entirely. isHurt stays set after a hit, so it also
        // stops a second hit while it is true.
        if (characterStatus.isDead || characterStatus.isHurt || characterStatus.isDashing ||
            isInGobMode || characterStatus.isInvulnerable
            || characterJustLeveledUp || characterMovement.isInvulnerableAfterDash)
        {
            return;
        }

        // A Shield status soaks one whole hit and is removed. This skips the block roll, Reactive
        // Burst and Counter Charge.
        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");

            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;

            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }

        bool blockedByShield = false;

        // The roll is skipped when blockChance is zero or below. At 0.3, Random.Range(0,1) falls
        // below it about 30% of the time.
        if (currentStats.blockChance > 0)
        {
            blockedByShield = UnityEngine.Random.Range(0f, 1f) < currentStats.blockChance ? true : false;
        }

        if (blockedByShield == true)
        {
            FoodSystemManager.instance.ReactToPlayerBlock();
            StageStatsManager.instance.IncreaseTimesBlocked(1);


            soundEffectsManager.PlaySound("event:/SFX/Player/Shield_Block");

            // The ApplyKnockback override skips knockback while a skill is being charged.
            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;

            //Reactive Burst
            if (reactiveBurstLevel > 0)
            {
                GameObject burstObj = Instantiate(chargeBurstPrefab, transform.position, Quaternion.identity);
                AxeChargeBurst burstManager = burstObj.GetComponent<AxeChargeBurst>();

                // The first argument matches the charge level that UpdateSkillCharge passes. Level
                // 1 deals no damage; levels 2 and 3 or more deal a quarter of weapon damage
                // rounded up, so weapon damage 10 gives 3.
                if (reactiveBurstLevel == 1)
                {
                    burstManager.DefineParameters(2, 0, 0f, true);
                }
                else if (reactiveBurstLevel == 2)
                {
                    burstManager.DefineParameters(3, Mathf.CeilToInt(characterAttack.currentWeapon.weaponDamage * 0.25f), 0f, true);
                }
                else
                {
                    burstManager.DefineParameters(4, Mathf.CeilToInt(characterAttack.currentWeapon.weaponDamage * 0.25f), 0f, true);
                }
            }

            // Counter Charge raises the charge of the skill being charged, if any, and always
            // raises the basic attack charge.
            if (counterChargeLearned)
            {
                if (isChargingSkill)
                {
                    currentSkillBeingCharged.IncreaseSkillCharge();
                }

                chargedAttackManager.IncreaseCharge();
            }
        }
        else
        {
            healthManager.DecreaseHealth(amount);

            // Health above zero means the character survived; otherwise the hurt sound plays and
            // death is processed.
            if (healthManager.GetCurrentHealth() > 0)
            {
                FoodSystemManager.instance.ReactToPlayerHurt();
                ElixirSystemManager.instance.ReactToPlayerHurt();

                soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");

                ApplyKnockback(damageOriginPosition, knockbackStrength);
                characterStatus.isHurt = true;
                characterStatus.justBlockedAttack = false;

                hurtManager.ApplyVignetteEffect();

                if (paybackBuffStrength > 0)
                {
                    statusEffectManager.ApplyStatusEffect(paybackBuff);
                }

                if (counterChargeLearned)
                {
                    if (isChargingSkill)
                    {
                        currentSkillBeingCharged.IncreaseSkillCharge();
                    }

                    chargedAttackManager.IncreaseCharge();
                }
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
                ProcessDeath();
            }
        }
    }

    /// <summary>
    /// Unlike DoDamageToCharacter, this skips the block roll and ignores dashing, invulnerability
    /// and level-up immunity. Death, isHurt and gob mode still stop it, and a Shield status still
    /// absorbs it.
    /// </summary>
    public override void DoUnavoidableDamage(int amount, Vector3 damageOriginPosition, float knockbackStrength = 3)
    {
        if (characterStatus.isDead || characterStatus.isHurt || isInGobMode)
        {
            return;
        }

        if (statusEffectManager.isShielded)
        {
            statusEffectManager.RemoveStatusEffect("Shield");

            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = true;

            FoodSystemManager.instance.ReactToPlayerBlock();
            return;
        }

        healthManager.DecreaseHealth(amount);

        if (healthManager.GetCurrentHealth() > 0)
        {
            FoodSystemManager.instance.ReactToPlayerHurt();
            ElixirSystemManager.instance.ReactToPlayerHurt();

            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");

            ApplyKnockback(damageOriginPosition, knockbackStrength);
            characterStatus.isHurt = true;
            characterStatus.justBlockedAttack = false;

            hurtManager.ApplyVignetteEffect();

            //Payback
            if (paybackBuffStrength > 0)
            {
                statusEffectManager.ApplyStatusEffect(paybackBuff);
            }

            if (counterChargeLearned)
            {
                if (isChargingSkill)
                {
                    currentSkillBeingCharged.IncreaseSkillCharge();
                }

                chargedAttackManager.IncreaseCharge();
            }
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hurt");
            ProcessDeath();
        }
    }

    /// <summary>
    /// During a jump, velocity is set only while travel is active. Before StartJumpMovement the
    /// body stays at the zero velocity that InitiateJump set. Within 0.1 units of the destination,
    /// travel stops and the body halts.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isInitialized)
        {
            return;
        }

        if (isPerformingJump)
        {
            if (Vector3.Distance(transform.position, jumpDestination) > 0.1f)
            {
                if (isJumpMovementActive)
                {
                    rigidBody.velocity = new Vector2(jumpSpeed * jumpDirection.x, jumpSpeed * jumpDirection.y);
                }
            }
            else
            {
                isJumpMovementActive = false;
                rigidBody.velocity = Vector2.zero;
            }
        }
        else
        {
            characterMovement.Move();
        }
    }

    #endregion

    #region Jump Skill

    /// <summary>
    /// Ends any charge by restoring movement speed and removing Iron Will, stores the target, faces
    /// the character toward it and locks it into the jump animation.
    /// </summary>
    public void InitiateJump(StumpSmashEffect _stumpSmashIndicator, Vector3 destination)
    {
        isChargingSkill = false;

        IncreaseStatus(StatName.MovementSpeed, currentChargingMovSpeedDebuff, false);
        RemoveIronWill();

        stumpSmashIndicator = _stumpSmashIndicator;

        jumpDestination = destination;
        // Normalized so jumpSpeed alone sets the speed. A destination on top of the character
        // gives a zero vector, and FixedUpdate then stops at once.
        jumpDirection = (destination - transform.position).normalized;

        // A positive x faces right. Zero or negative x, including a straight vertical jump, flips
        // the scale to face left.
        if (jumpDirection.x > 0)
        {;
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
        }



        characterStatus.isInSpecialAnimation = true;
        characterStatus.isImmobilized = true;
        // Stays set through the whole jump and is cleared only by the post-jump timer or a dash.
        characterStatus.isInvulnerable = true;
        rigidBody.velocity = Vector2.zero;

        currentSkillBeingCharged = null;

        isPerformingJump = true;

        // Moving the collider to IgnoreEnvironment lets the leap pass over environment colliders
        // until FinishJump restores the Player layer.
        characterCollider.gameObject.layer = LayerMask.NameToLayer("IgnoreEnvironment");
        isCharging = false;

        animator.Play("StumpSmash", 0, 0f);
        soundEffectsManager.StopLoopSound();
    }

    private void StartJumpMovement()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Axel/StumpSmash_Jump");

        isJumpMovementActive = true;
    }

    private void JumpAttackImpact()
    {
        stumpSmashIndicator.ActivateSkillEffects();
    }

    /// <summary>
    /// Restores control and the Player layer and resets the charge animator values. It opens the
    /// post-jump invulnerability window instead of clearing isInvulnerable directly.
    /// </summary>
    private void FinishJump()
    {
        elapsedTime = 0f;
        isCharging = false;

        isPerformingJump = false;
        characterStatus.isImmobilized = false;
        characterStatus.isInSpecialAnimation = false;

        isInvulnerableAfterJump = true;

        rigidBody.velocity = Vector2.zero;

        characterCollider.gameObject.layer = LayerMask.NameToLayer("Player");

        characterStatus.isUsingSkill = false;
        characterCollider.enabled = true;

        animator.SetFloat("isCharging", 0f);
        animator.SetFloat("chargeLevel", 1);
    }

    /// <summary>
    /// The early return keeps the speed debuff and Iron Will from being applied twice if charging
    /// starts again. Any basic attack charge is cancelled first.
    /// </summary>
    public override void PrepareForChargedSkill(CharacterSkill skill)
    {
        if (isChargingSkill)
        {
            return;
        }

        (characterAttack as CharacterChargedAttack).StopAttackCharge();
        isChargingSkill = true;
        ApplyIronWill();
    

        currentSkillBeingCharged = skill;

        isCharging = true;

        // Matched by IncreaseStatus in the release, jump and whirlwind paths, which put the same
        // amount back.
        DecreaseStatus(StatName.MovementSpeed, currentChargingMovSpeedDebuff);

        animator.SetFloat("isCharging", 1f);
        animator.SetFloat("chargeLevel", 1f);

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Charge_Up");
    }

    /// <summary>
    /// Each new charge level spawns a burst that deals no damage. Level 3 also stops the charge-up
    /// loop.
    /// </summary>
    public override void UpdateSkillCharge(int chargeLevel)
    {
        animator.SetFloat("chargeLevel", chargeLevel);

        GameObject burstObj = Instantiate(chargeBurstPrefab, transform.position, Quaternion.identity);
        burstObj.GetComponent<AxeChargeBurst>().DefineParameters(chargeLevel, 0, 0f, false);

        if (chargeLevel == 3)
        {
            soundEffectsManager.StopLoopSound(); 
        }
    }

    /// <summary>
    /// The guard makes the speed restore happen only once. ProcessDeath and OnDash call this
    /// without checking first.
    /// </summary>
    public override void ReleasedSkillCharge()
    {
        if (!isChargingSkill)
        {
            return;
        }

        isChargingSkill = false;

        IncreaseStatus(StatName.MovementSpeed, currentChargingMovSpeedDebuff, false);
        RemoveIronWill();


        isCharging = false;

        characterStatus.isUsingSkill = false;

        animator.SetFloat("isCharging", 0f);
        animator.SetFloat("chargeLevel", 1);

        soundEffectsManager.StopLoopSound();

        currentSkillBeingCharged = null;
    }

    /// <summary>
    /// Ends charging as the other exits do, then starts the whirlwind facing right at the given
    /// animator speed.
    /// </summary>
    public void InitiateChoppingWhirlwind(float rotationSpeed)
    {
        isChargingSkill = false;
        characterStatus.isInSpecialAnimation = true;

        IncreaseStatus(StatName.MovementSpeed, currentChargingMovSpeedDebuff, false);
        animator.SetFloat("whirlwindSpeed", rotationSpeed);
        RemoveIronWill();

        isCharging = false;

        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

        isWhirlwindActive = true;
        animator.Play("Whirlwind");

        soundEffectsManager.StopLoopSound();

        currentSkillBeingCharged = null;
    }

    /// <summary>
    /// Clearing isInSpecialAnimation here is what lets OnDash continue into a dash after cutting a
    /// whirlwind short.
    /// </summary>
    public void FinishChoppingWhirlwind()
    {
        isWhirlwindActive = false;

        characterStatus.isInSpecialAnimation = false;

        characterStatus.isUsingSkill = false;
        animator.SetFloat("isCharging", 0f);
    }

    public void ShowCampfireIndicator()
    {
        campfireIndicator.gameObject.SetActive(true);
    }

    public void UpdateCampfireIndicator(float fillPercentage)
    {
        campfireIndicator.UpdateIndicator(fillPercentage);
    }

    public void HideCampfireIndicator()
    {
        campfireIndicator.gameObject.SetActive(false);
    }

    public void ShowWhirlwindIndicator()
    {
        whirlwindIndicator.gameObject.SetActive(true);
    }

    public void UpdateWhirlwindIndicator(float fillPercentage)
    {
        whirlwindIndicator.UpdateIndicator(fillPercentage);
    }

    public void HideWhirlwindIndicator()
    {
        whirlwindIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds lumber, then refreshes the counter and the Hoarder's Pride buff in that order.
    /// </summary>
    public void IncreaseLumber(int amount)
    {
        lumberAmount += amount;

        lumberAmountUI.UpdateAmountText(lumberAmount);

        DefineHoardersPrideBuff();
    }

    public int GetAmountOfLumber()
    {
        return lumberAmount;
    }

    /// <summary>
    /// Clamps at zero, so removing 5 from 3 leaves 0. The buff is then recalculated from the
    /// clamped value.
    /// </summary>
    public void DecreaseLumber(int amount)
    {
        lumberAmount -= amount;

        if (lumberAmount < 0)
        {
            lumberAmount = 0;
        }

        lumberAmountUI.UpdateAmountText(lumberAmount);

        DefineHoardersPrideBuff();
    }

    #endregion

    /// <summary>
    /// After the base handles the input, a performed press uses the special skill.
    /// </summary>
    public override void OnSpecialSkill(InputAction.CallbackContext context)
    {
        base.OnSpecialSkill(context);

        if (context.performed)
        {
            skillManager.UseSpecialSkill(false);
        }
    }

    #region Dash

    /// <summary>
    /// A dash needs a performed press, no cooldown, no current dash and no jump in progress. It
    /// ends post-jump invulnerability and cancels any charge, resetting that skill's progress. It
    /// also ends a whirlwind. Other special animations still block the dash, but only after those
    /// states have been cleared.
    /// </summary>
    public override void OnDash(InputAction.CallbackContext context)
    {
        if (context.performed && !characterMovement.IsDashOnCooldown() && !characterStatus.isDashing && !isPerformingJump)
        {
            if (isInvulnerableAfterJump)
            {
                jumpInvulnerabilityTimer = 0f;
                characterStatus.isInvulnerable = false;
            }

            isInvulnerableAfterJump = false;

            if (isCharging)
            {
                if (currentSkillBeingCharged != null)
                {
                    currentSkillBeingCharged.ResetSkillCharge();
                }

                ReleasedSkillCharge();
            }

            if (isWhirlwindActive)
            {
                FinishChoppingWhirlwind();
            }

            if (characterStatus.isInSpecialAnimation)
            {
                return;
            }

            // With the Dynamic Duo effect active, each dash also spawns the hatchet's water
            // spheres.
            if (hatchet.IsDynamicDuoActive())
            {
                hatchet.SpawnWaterSpheres();
            }
            
            characterMovement.PerformDash();
        }
    }

    /// <summary>
    /// Charging a skill makes the character immune to knockback.
    /// </summary>
    protected override void ApplyKnockback(Vector3 damageOriginPosition, float knockbackStrength)
    {
        if (!isChargingSkill)
        {
            base.ApplyKnockback(damageOriginPosition, knockbackStrength);
        }
    }

    public bool IsLumberjackDashing ()
    {
        return characterStatus.isDashing;
    }

    #endregion





    public void LearnBountifulTrees()
    {
        isBountifulTreesLearned = true;
    }

    public void IncreaseBountifulTreesLevel()
    {
        bountifulTreesLevel++;
    }

    public int GetBountifulTreesLevel()
    {
        return bountifulTreesLevel;
    }

    public bool IsBountifulTreesLearned()
    {
        return isBountifulTreesLearned;
    }

    public void LearnIronWill()
    {
        isIronWillLearned = true;
    }

    public void IncreaseIronWillLevel()
    {
        ironWillLevel++;
    }

    public int GetIronWillLevel()
    {
        return ironWillLevel;
    }

    public bool IsIronWillLearned()
    {
        return isIronWillLearned;
    }





    public void LearnSuperChargedLumber()
    {
        isSuperChargedLumberLearned = true;
    }

    public void IncreaseSuperChargedLumberLevel()
    {
        superChargedLumberLevel++;
        superChargedLumberDamageBuff += 0.1f;
    }

    public float GetSuperChargedDamageBuff()
    {
        return superChargedLumberDamageBuff;
    }

    public bool IsSuperChargedLumberLearned()
    {
        return isSuperChargedLumberLearned;
    }

    public bool IsSuperChargedLumberActive()
    {
        return isSuperChargedLumberActive;
    }

    public void ToggleSuperChargedLumber(bool isActive)
    {
        isSuperChargedLumberActive = isActive;
    }





    public void LearnHoardersPride()
    {
        isHoardersPrideLearned = true;
        DefineHoardersPrideBuff();
    }

    /// <summary>
    /// Gives 2.5% per full 25 lumber using integer division. 110 lumber makes 4 stacks, a buff of
    /// 0.1; 24 lumber gives 0. When the skill is not learned, the buff is 0.
    /// </summary>
    private void DefineHoardersPrideBuff()
    {
        if (isHoardersPrideLearned)
        {
            int stackedBuffAmount = lumberAmount / 25;
            currentHoardersPrideDamageBuff = stackedBuffAmount * 0.025f;
        }
        else
        {
            currentHoardersPrideDamageBuff = 0f;
        }
    }

    public bool IsHoardersPrideLearned()
    {
        return isHoardersPrideLearned;
    }

    public float GetHoardersPrideDamageBuff()
    {
        return currentHoardersPrideDamageBuff;
    }





    public void AttachHatched()
    {
        isHatchetAttached = true;
        hatchetSprite.SetActive(true);
    }
    
    public void DettachHatched()
    {
        isHatchetAttached = false;
        hatchetSprite.SetActive(false);
    }

    public bool IsHatchedAttached()
    {
        return isHatchetAttached;
    }

    public Hatchet GetHatchet()
    {
        return hatchet;
    }

    /// <summary>
    /// Returns null when the special skill is not a WaterSlide.
    /// </summary>
    public WaterSlide GetWaterSlideSkill()
    {
        return skillManager.GetSpecialSkill() as WaterSlide;
    }

    /// <summary>
    /// Releases any charge first, so speed and Iron Will are restored before the hatchet and base
    /// death handling run.
    /// </summary>
    protected override void ProcessDeath()
    {
        ReleasedSkillCharge();
        hatchet.PerformDeath();
        base.ProcessDeath();
    }


    /// <summary>
    /// Each call applies a fresh clone with no duration; it stays until RemoveIronWill. Levels 1, 2
    /// and 3 give 0.2, 0.3 and 0.4. Any other level keeps the template's strength.
    /// </summary>
    public void ApplyIronWill()
    {
        if (isIronWillLearned == true)
        {
            StatBuff blockChanceBuff = Instantiate(this.blockChanceBuff);

            blockChanceBuff.hasDuration = false;

            if (ironWillLevel == 1)
            {
                blockChanceBuff.effectStrength = 0.2f;
            }
            else if (ironWillLevel == 2)
            {
                blockChanceBuff.effectStrength = 0.3f;
            }
            else if (ironWillLevel == 3)
            {
                blockChanceBuff.effectStrength = 0.4f;
            }

            statusEffectManager.ApplyStatusEffect(blockChanceBuff);
        }
    }

    /// <summary>
    /// Removes the block chance status by name, and only when Iron Will is learned, matching
    /// ApplyIronWill.
    /// </summary>
    public void RemoveIronWill()
    {
        if (isIronWillLearned == true)
        {
            statusEffectManager.RemoveStatusEffect("BlockChance");
        }
    }

    public void DecreaseBasicAttackChargingTime(float percentageAmount)
    {
        (characterAttack as CharacterChargedAttack).DecreaseChargingTime(percentageAmount);
    }

    /// <summary>
    /// Hands any skill still being charged to the skill manager for release before the base chest
    /// handling runs.
    /// </summary>
    public override void CollectChest(int goldAmount, ChestType chestType)
    {
        if (currentSkillBeingCharged != null)
        {
            skillManager.ReleaseSkillChargeForSkill(currentSkillBeingCharged);
        }

        base.CollectChest(goldAmount, chestType);
    }

    /// <summary>
    /// Releases an in-progress skill charge through the skill manager before the base level-up
    /// runs, as CollectChest does.
    /// </summary>
    public override void LevelUp()
    {
        if (currentSkillBeingCharged != null)
        {
            skillManager.ReleaseSkillChargeForSkill(currentSkillBeingCharged);
        }

        base.LevelUp();
    }


















    /// <summary>
    /// When a jump touches a stage wall, the smash indicator returns to the character's position.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isPerformingJump == true)
        {
            if (collision.CompareTag("StageWall"))
            {
                stumpSmashIndicator.ResetToPlayerPosition();
            }
        }
    }

    /// <summary>
    /// Adds the saved SkillDamage buff share, rounded up: damage 20 with a 0.15 buff becomes 20 + 3
    /// = 23.
    /// </summary>
    public void SetHatchetTreeExplosionParameters(int damage)
    {
        hatchet.SetTreeExplosionParameters(damage + Mathf.CeilToInt(damage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage)));
    }

    /// <summary>
    /// Clones the current buff so the asset is left unchanged, then sets a 30-second timed effect
    /// at the given strength. A strength above zero turns Payback on.
    /// </summary>
    public void SetPaybackBuffStrength(float amount)
    {
        paybackBuff = Instantiate(paybackBuff);

        paybackBuffStrength = amount;
        paybackBuff.effectStrength = amount;
        paybackBuff.effectDuration = 30;
        paybackBuff.hasDuration = true;
    }

    public void SetReactiveBurstLevel(int level)
    {
        reactiveBurstLevel = level;
    }

    public void LearnCounterCharge()
    {
        counterChargeLearned = true;
    }

    public void SetWaterSphereAmount(int amount)
    {
        hatchet.SetWaterSphereAmount(amount);
    }

    /// <summary>
    /// Also enables Tag Team on the dash collider, so dashing through the hatchet spawns swirling
    /// logs.
    /// </summary>
    public void SetSwirlingLogRotationAmount(int amount)
    {
        dashCollider.LearnTagTeam();
        hatchet.SetSwirlingLogRotationAmount(amount);
    }
}
