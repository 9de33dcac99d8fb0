using UnityEngine;
using System.Linq;

/// <summary>Manages the hatchet's movement, behavior, mode switching, and sound effects.</summary>
public class Hatchet : MonoBehaviour
{
    /// <summary>Used to play animations.</summary>
    public Animator animator;

    /// <summary>Used to set the hatchet's velocity.</summary>
    public Rigidbody2D rigidBody;

    /// <summary>Defines current movement speed.</summary>
    public float movementSpeed = 2f;

    /// <summary>Defines the current speed while the hatchet is moving at a fast pace.</summary>
    public float repositionSpeed = 5f;

    /// <summary>Defines the waiting time to attack the next tree.</summary>
    public float waitTimeAfterReposition = 5f;

    /// <summary>Defines the amount of damage applied to the tree being attacked.</summary>
    private int damageToTree = 1;

    /// <summary>Defines the waiting time between each tree attack.</summary>
    private float attackDelay = 1.5f;

    /// <summary>ID of the waterslide skill.</summary>
    public int waterSlideID;

    /// <summary>Assigns the reference to the magnet radius element.</summary>
    public GameObject magnetRadius;

    /// <summary>Assigns the dash's damage component on the prefab.</summary>
    public SkillDamageCollider slideDamageCollider;

    /// <summary>Delay from the start to the spawn of a new water pillar.</summary>
    private float delayBetweenWaterPillars = 0.25f;

    /// <summary>Prefab of the water burst element.</summary>
    public GameObject waterBurstPrefab;

    /// <summary>Prefab of the water pillar element.</summary>
    public GameObject waterPillarPrefab;

    /// <summary>Prefab of the water sphere element.</summary>
    public GameObject waterSpherePrefab;

    /// <summary>Prefab of the water gun projectile.</summary>
    public GameObject watergunPrefab;

    /// <summary>Prefab of the swirling log element.</summary>
    public GameObject swirlingLogPrefab;

    /// <summary>Prefab of the wood explosion element.</summary>
    public GameObject woodExplosionPrefab;

    /// <summary>Prefab of the hit effect element.</summary>
    public GameObject hitEffect;

    /// <summary>Represents the various states of combat of the hatchet.</summary>
    private enum CombatState
    {
        Moving,
        Repositioning,
        AttackingTree,
        UsingSkill,
        OnShoulder,
        Waiting,
        Dead
    }

    /// <summary>Defines the current combat state of the hatchet.</summary>
    [SerializeField]
    private CombatState currentState;

    /// <summary>Defines the closest tree to the hatchet.</summary>
    [SerializeField]
    private LumberjackTree currentTree;

    /// <summary>Defines the amount of extra lumber potentially obtained from trees.</summary>
    private int bonusLumber;

    /// <summary>Defines the time spent attacking the current tree.</summary>
    private float attackTreeElapsedTime;

    /// <summary>Defines the time spent waiting after attacking the current tree.</summary>
    private float waitingElapsedTime;

    /// <summary>Defines the indicator of the water slide's destination.</summary>
    private GameObject slideIndicator;

    /// <summary>Defines the dash trajectory.</summary>
    private Vector3 slideDirection;

    /// <summary>Defines the dash's destination.</summary>
    private Vector3 slideDestination;

    /// <summary>Defines the current skill's level that is being used.</summary>
    private int currentSlideLevel;

    /// <summary>Defines time since last pillar spawn.</summary>
    private float waterPillarElapsedTime;

    /// <summary>Defines the skill damage of the move being used by this hatchet repositioning.</summary>
    private int currentSlideSkillDamage;

    /// <summary>Defines the skill crit chance of the move being used by this hatchet repositioning.</summary>
    private float currentSlideCritChance;

    /// <summary>Defines the skill knockback of the move being used by this hatchet repositioning.</summary>
    private float currentSlideKnockback;

    /// <summary>Defines the current size of the water burst effect.</summary>
    private float waterBurstSizeMultiplier;

    /// <summary>Assigns this Hatchet to the controlling Lumberjack.</summary>
    private Lumberjack lumberjack;

    /// <summary>Tracks if this Hatchet is currently sliding to the Axel.</summary>
    private bool isSlidingToAxel;

    /// <summary>Tracks if the hatchet is currently off screen.</summary>
    private bool isOffScreen;

    /// <summary>Defines as true when the dynamic duo will heal the necessary amount.</summary>
    private bool isDynamicDuoHealingActive;

    /// <summary>Tracks if the skill animal friend has been learned.</summary>
    private bool isAnimalFriendLearned;

    /// <summary>Defines the level of the skill animal friend.</summary>
    private int animalFriendLevel = 1;

    /// <summary>Defines if Axel can attack with a water gun.</summary>
    private bool isBeaversArtilleryLearned;

    /// <summary>Defines time since last Water Gun shot.</summary>
    private float waterGunElapsedTime;

    /// <summary>Defines the delay between each Water Gun shot.</summary>
    private float delayBetweenWaterGunShots = 1f;

    /// <summary>Defines if whenever a tree is chopped, it should suffer an explosion.</summary>
    private bool shouldSpawnExplosionOnTreeHit = false;

    /// <summary>Defines the amount of damage that will be applied whenever the tree explosion is spawned.</summary>
    private int treeExplosionDamage;

    /// <summary>Defines the amount of water spheres that will be spawned.</summary>
    private int waterSphereAmount;

    /// <summary>Defines the amount of rotations that the swirling log makes.</summary>
    private int swirlingLogRotationAmount;

    /// <summary>Manages the sound effects and loop sounds played by the hatchet.</summary>
    public SoundEffectsManager soundEffectsManager;

    /// <summary>Tracks if the hatchet is on attack mode.</summary>
    public bool isAttacking;

    /// <summary>
    /// Unity callback when this gameObject is disabled.
    /// Ensures that the hatchet sound will not stay on loop even after the object is disabled.
    /// </summary>
    private void OnDisable()
    {
        // Disabling happens each time the hatchet returns to the shoulder, so the water slide loop
        // must be stopped here as well as on destroy.
        soundEffectsManager.StopLoopSound();
    }

    /// <summary>
    /// Unity callback when this gameObject is destroyed.
    /// Ensures that the hatchet sound will not stay on loop even after the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    /// <summary>
    /// Unity callback that is called when this object is loaded.
    /// </summary>
    private void Start()
    {
        
    }

    //
    //OVERALL FUNCTIONS
    //

    /// <summary>
    /// Initializes the hatchet by assigning the parent lumberjack to its attribute.
    /// </summary>
    public void InitializeHatchet(Lumberjack _lumberjack)
    {
        this.lumberjack = _lumberjack;
    }

    /// <summary>
    /// Returns if the Hatchet is currently repositioning.
    /// </summary>
    public bool IsHatchetRepositioning()
    {
        if(currentState == CombatState.Repositioning)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unity callback triggered every frame this gameObject is active (graphics).
    /// </summary>
    void Update()
    {
        // State changes and timers run here, while velocities are set in FixedUpdate. A state set
        // in this method takes effect on the next physics step.
        switch (currentState)
        {
            case CombatState.Moving:
                if (!currentTree)
                {
                    SearchClosestTree();
                }
                else if(Vector3.Distance(transform.position, currentTree.transform.position) < 0.3f)
                {
                    currentState = CombatState.AttackingTree;
                    rigidBody.velocity = Vector2.zero;
                    attackTreeElapsedTime = 0;
                    animator.Play("Attack", 0, 0f);
                }
                break;

            case CombatState.Repositioning:

                if(isSlidingToAxel)
                {
                    // The lumberjack can move during the return dash, so the destination and
                    // direction are refreshed every frame instead of being fixed at the start.
                    slideDestination = lumberjack.transform.position;

                    //Recalculate the direction towards the lumberjack
                    slideDirection = (slideDestination - transform.position).normalized;

                    //Flip sprite accordingly
                    if (slideDirection.x > 0)
                    {
                        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                    }
                    else
                    {
                        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
                    }
                }

                // Pillars trail the dash only from slide level 6 upward. The timer resets to zero
                // after each spawn, so a 1 second dash at the default 0.25 s delay leaves roughly
                // 4 pillars; the exact count depends on frame timing.
                if (currentSlideLevel >= 6)
                {
                    waterPillarElapsedTime += Time.deltaTime;
                    if(waterPillarElapsedTime > delayBetweenWaterPillars)
                    {
                        waterPillarElapsedTime = 0;
                        SpawnWaterPillar();
                    }
                }
                // Arrival is a 0.1 unit proximity check, because the hatchet moves at a fixed
                // velocity and rarely lands exactly on the point.
                if (Vector3.Distance(transform.position, slideDestination) < 0.1f)
                {
                    FinishReposition();
                }
                break;

            case CombatState.AttackingTree:
                if (!currentTree)
                {
                    currentState = CombatState.Moving;
                }
                attackTreeElapsedTime += Time.deltaTime;
                // The swing animation replays every attackDelay seconds (1.5 s by default) for as
                // long as a tree is targeted.
                if (attackTreeElapsedTime > attackDelay)
                {
                    attackTreeElapsedTime = 0;
                    animator.Play("Attack", 0, 0f);
                }
                break;

            case CombatState.Waiting:
                waitingElapsedTime += Time.deltaTime;
                // After a dash or skill, the hatchet idles for waitTimeAfterReposition seconds (5
                // s by default) before it looks for trees again.
                if (waitingElapsedTime > waitTimeAfterReposition)
                {
                    waitingElapsedTime = 0;
                    currentState = CombatState.Moving;
                }
                break;

            case CombatState.OnShoulder:
                if(isBeaversArtilleryLearned)
                {
                    waterGunElapsedTime += Time.deltaTime;
                    if(waterGunElapsedTime > delayBetweenWaterGunShots)
                    {
                        ShootWaterGun();
                    }
                }
                break;

            case CombatState.UsingSkill:
                break;
        }
    }

    /// <summary>
    /// Unity callback triggered every frame this gameobject is active (physics).
    /// </summary>
    void FixedUpdate()
    {
        // Only Moving and Repositioning drive the rigidbody. Other states keep whatever velocity
        // was last set, which is why the transitions into them zero it.
        switch (currentState)
        {
            case CombatState.Moving:
                if (currentTree)
                {
                    //Also change the Hatchet looking direction by altering its scale.
                    Vector3 treeDirection = (currentTree.transform.position - transform.position).normalized;
                    // The direction is normalized, so speed equals movementSpeed regardless of the
                    // distance to the tree.
                    this.rigidBody.velocity = new Vector2(this.movementSpeed * treeDirection.x, this.movementSpeed * treeDirection.y);

                    //Check which way the Hatchet is looking
                    
                    if (treeDirection.x > 0)
                    {
                        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                    }
                    else
                    {
                        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
                    }
                }
                break;

            case CombatState.Repositioning:

                //Step towards the destination by a fast pace.
                rigidBody.velocity = new Vector2(this.repositionSpeed * slideDirection.x, this.repositionSpeed * slideDirection.y);
                break;
        }
    }

    //
    //SLIDE COMMAND
    //
    
    public void SetSlideParameters(int slideCommandDamage, float slideCommandCritChance, float slideCommandKnockback)
    {
        // These values also feed pillars, bursts, swirling logs and water spheres, which read the
        // current dash damage whenever they spawn.
        currentSlideSkillDamage = slideCommandDamage;
        currentSlideCritChance = slideCommandCritChance;
        currentSlideKnockback = slideCommandKnockback;
    }

    /// <summary>
    /// Commands the hatchet to dash to a specific location.
    /// </summary>
    public void InitiateRepositionCommand(GameObject indicator, Vector3 destination, int slideCommandLevel, float slideSpeed, int slideCommandDamage, float slideCommandCritChance, float slideCommandKnockback, float _waterBurstSizeMultiplier)
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Hatchet_Vox");
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Water_Slide");

        waterPillarElapsedTime = 0;

        //Spawn Hatchet out of shoulder if its idle
        if (currentState == CombatState.OnShoulder)
        {
            // Detach, reactivate and move to the lumberjack first, so that the slide direction
            // below is measured from the lumberjack's position rather than from where the hatchet
            // was disabled.
            lumberjack.DettachHatched();
            gameObject.SetActive(true);
            transform.position = lumberjack.transform.position;
            // The dash bonus applies only when the hatchet leaves the shoulder, and it is applied
            // before the damage is stored below, so pillars and the final burst inherit it too.
            // Rounding is up: 10 damage × 1.25 = 12.5, stored as 13.
            slideCommandDamage = Mathf.CeilToInt(slideCommandDamage * dynamicDuoDashModifier);
        }

        //Destroys the indicator
        if(slideIndicator != null)
        {
            Destroy(slideIndicator);
            slideIndicator = null;
        }

        waterBurstSizeMultiplier = _waterBurstSizeMultiplier;
        currentTree = null;
        slideIndicator = indicator;
        waitingElapsedTime = 0;
        isSlidingToAxel = false;
        currentSlideLevel = slideCommandLevel;
        this.repositionSpeed = slideSpeed;
        this.slideDestination = destination;
        //Checks the direction of its movement
        slideDirection = (slideDestination - transform.position).normalized;
        currentSlideSkillDamage = slideCommandDamage;
        currentSlideCritChance = slideCommandCritChance;
        currentSlideKnockback = slideCommandKnockback;
        // The damage collider stays enabled only for the duration of the dash; FinishReposition
        // disables it.
        slideDamageCollider.SetAttributes(currentSlideSkillDamage, currentSlideKnockback, currentSlideCritChance, hitEffect, true);
        slideDamageCollider.enabled = true;

        //Flip sprite accordingly
        if(slideDirection.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
        }

        //Play appropriate animation
        if (currentSlideLevel >= 2)
        {
            animator.Play("SlideWater");
        }
        else
        {
            animator.Play("Slide");
        }

        //Change state
        currentState = CombatState.Repositioning;
    }

    public void InitiateDynamicDuo(float slideCommandCritChance)
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Hatchet_Vox");
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Water_Slide");

        isSlidingToAxel = true;
        waterPillarElapsedTime = 0;

        //Destroys the indicator
        if (slideIndicator != null)
        {
            Destroy(slideIndicator);
            slideIndicator = null;
        }

        currentTree = null;
        waitingElapsedTime = 0;

        slideDestination = lumberjack.transform.position;
        //Checks the direction of its movement
        slideDirection = (slideDestination - transform.position).normalized;
        WaterSlide waterSlide = lumberjack.GetWaterSlideSkill();
        // The return dash takes damage, knockback and speed straight from the lumberjack's water
        // slide skill, without the shoulder dash bonus.
        slideDamageCollider.SetAttributes(waterSlide.skillDamage, waterSlide.skillKnockback, slideCommandCritChance, hitEffect, true);
        slideDamageCollider.enabled = true;
        this.repositionSpeed = waterSlide.slideSpeed;

        //Flip sprite accordingly
        if (slideDirection.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
        }

        //Play appropriate animation
        if (currentSlideLevel >= 2)
        {
            animator.Play("SlideWater");
        }
        else
        {
            animator.Play("Slide");
        }

        //Change state
        currentState = CombatState.Repositioning;
    }


    /// <summary>
    /// Handles stopping the hatchet once it reaches the destination.
    /// </summary>
    public void FinishReposition()
    {
        slideDamageCollider.enabled = false;
        soundEffectsManager.StopLoopSound();
        Destroy(slideIndicator);
        slideIndicator = null;
        // Velocity is zeroed before the burst spawns, so the hatchet does not keep drifting past
        // the destination.
        rigidBody.velocity = Vector2.zero;

        //Spawn a water burst near the destination
        SpawnWaterBurst();

        // A return dash ends with the hatchet attached and its GameObject disabled. OnDisable then
        // stops the loop sound a second time, which is harmless.
        if(isSlidingToAxel)
        {
            currentState = CombatState.OnShoulder;
            lumberjack.AttachHatched();
            gameObject.SetActive(false);
        }
        else
        {
            currentState = CombatState.Waiting;
            animator.Play("Idle", 0, 0f);
        }
    }


    //
    //HATCHET SKILL METHODS
    //

    public void UseSkill(float angle, bool isNaturePower = false)
    {
        // While on the shoulder the hatchet plays no skill animation here. Otherwise it halts,
        // drops its tree and waits before resuming its search.
        if (this.currentState != CombatState.OnShoulder)
        {
            currentTree = null;
            waitingElapsedTime = 0;
            currentState = CombatState.Waiting;
            rigidBody.velocity = Vector2.zero;

            //Flip the sprite according to the chosen angle
            if (angle <= 90f && angle >= 270f)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            }
            
            if(isNaturePower == true)
            {
                animator.Play("NaturePower", 0, 0f);
            }
            else
            {
                animator.Play("Skill", 0, 0f);
            }
        }
    }

    /// <summary>
    /// Searches for the closest tree to the hatchet.
    /// </summary>
    private void SearchClosestTree()
    {
        // The 10000 radius in effect covers the whole scene. Only colliders on the "PlayerObject"
        // layer are considered.
        Collider2D[] detectedTrees = Physics2D.OverlapCircleAll(transform.position, 10000f, LayerMask.GetMask("PlayerObject"));
        if (detectedTrees.Length > 0)
        {
            // Sorting by squared distance gives the same order as true distance without a square
            // root.
            detectedTrees = detectedTrees.OrderBy(d => (d.transform.position - transform.position).sqrMagnitude).ToArray();
            for (int i = 0; i < detectedTrees.Length; i++)
            {
                // The first collider carrying a LumberjackTree wins. If none does, currentTree
                // ends up null and the search repeats next frame. The walk animation still plays
                // whenever any collider was found.
                currentTree = detectedTrees[i].GetComponent<LumberjackTree>();

                //Checks if it contains a lumberjack tree component.
                if (currentTree)
                {
                    break;
                }
            }

            //Plays the animation of walking.
            animator.Play("Walk", 0, 0f);
        }
    }

    /// <summary>
    /// Cuts a tree.
    /// </summary>
    private void AttackTree()
    {
        if (currentTree)
        {
            Vector3 toTreeDirection = (currentTree.transform.position - transform.position).normalized;
            // The hit angle is given in degrees from the hatchet to the tree, e.g. a tree directly
            // above gives 90 and one directly to the left gives 180. bonusLumber is 0 until Animal
            // Friend is learned.
            currentTree.CutTree(damageToTree, Mathf.Atan2(toTreeDirection.y, toTreeDirection.x) * 180 / Mathf.PI, bonusLumber, true);
            if(shouldSpawnExplosionOnTreeHit)
            {
                SpawnTreeExplosion();
            }
        }
    }

    /// <summary>
    /// Returns if the hatchet is currently in the state that it can use a skill.
    /// </summary>
    public bool CanUseSkill(bool isRepositionSkill = false)
    {
        // The order of checks matters. A hatchet on the shoulder can always use a skill, even
        // while flagged off screen. Off screen blocks only non-reposition skills, and that check
        // comes before the repositioning check.
        if(currentState == CombatState.OnShoulder)
        {
            return true;
        }
        else if(isRepositionSkill == false && isOffScreen)
        {
            return false;
        }
        else if(currentState == CombatState.Repositioning)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    //
    //LOCATION AND DEATH CHANGES
    //

    /// <summary>
    /// Sets the status of the off screen attribute.
    /// </summary>
    public void SetOffScreenStatus(bool offScreen)
    {
        isOffScreen = offScreen;
    }

    /// <summary>
    /// Starts the hatched death.
    /// </summary>
    public void PerformDeath()
    {
        // A hatchet resting on the shoulder is inactive and does not play a death.
        if (this.currentState != CombatState.OnShoulder)
        {
            // The magnet radius is switched off so that a dead hatchet stops collecting.
            magnetRadius.SetActive(false);
            currentState = CombatState.Dead;
            rigidBody.velocity = Vector2.zero;
            slideDamageCollider.enabled = false;
            soundEffectsManager.StopLoopSound();
            animator.Play("Death", 0, 0f);
        }
    }

    //
    //SKILL ATTACK SPAWNING
    //

    void SpawnWaterPillar()
    {
        //Spawning requested pillar.
        WaterPillar instantiatedWaterPillar = Instantiate(waterPillarPrefab, transform.position, Quaternion.identity).GetComponent<WaterPillar>();
        // Pillars deal twice the dash damage and bursts three times, e.g. 13 dash damage gives 26
        // per pillar and 39 for the burst. Knockback is 0 for both.
        instantiatedWaterPillar.DefineParameters(currentSlideSkillDamage * 2, 0, currentSlideCritChance, hitEffect);
        instantiatedWaterPillar.skillDamageCollider.skillID = waterSlideID;
    }

    /// <summary>
    /// Spawns a water burst near the Hatchet.
    /// </summary>
    void SpawnWaterBurst()
    {
        //Spawning requested water burst.
        WaterPillar instantiatedWaterBurst = Instantiate(waterBurstPrefab, transform.position, Quaternion.identity).GetComponent<WaterPillar>();
        instantiatedWaterBurst.DefineParameters(currentSlideSkillDamage * 3, 0, currentSlideCritChance, hitEffect);
        instantiatedWaterBurst.skillDamageCollider.skillID = waterSlideID;
        // The multiplier scales the prefab's own scale, so 1 keeps its authored size.
        instantiatedWaterBurst.transform.localScale *= waterBurstSizeMultiplier;
    }



    /// <summary>
    /// Spawns a tree explosion on a tree.
    /// </summary>
    void SpawnTreeExplosion()
    {
        SkillDamageCollider instantiatedExplosion = Instantiate(woodExplosionPrefab, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
        instantiatedExplosion.SetAttributes(treeExplosionDamage, 0f, lumberjack.GetPlayerCritChance(), true);
    }

    /// <summary>
    /// Spawns a swirling log centered on the Hatchet.
    /// </summary>
    public void SpawnSwirlingLog()
    {
        Transform activeTransform = this.transform;
        // The log starts 0.16 units above the hatchet's centre and follows the hatchet's
        // transform.
        Vector3 startingPosition = new Vector3(activeTransform.position.x, activeTransform.position.y + 0.16f, 0f);
        SwirlingKnife instantiatedSwirlingLog = Instantiate(swirlingLogPrefab, startingPosition, Quaternion.identity).GetComponent<SwirlingKnife>();
        instantiatedSwirlingLog.SetParameters(currentSlideSkillDamage, 0f, 1f, 0f, 360f, activeTransform, swirlingLogRotationAmount, true);
    }

    /// <summary>
    /// Spawns a series of swirling water spheres centered on the Axel.
    /// </summary>
    public void SpawnWaterSpheres()
    {
        for(int i = 0; i < waterSphereAmount; i++)
        {
            WaterProjectile instantiatedWaterProjectile = Instantiate(waterSpherePrefab, lumberjack.transform.position, Quaternion.identity).GetComponent<WaterProjectile>();
            float randomX = UnityEngine.Random.Range(-1f, 1f);
            float randomY = UnityEngine.Random.Range(-1f, 1f);
            // A random direction comes from two uniform values in -1..1. Each sphere is then
            // placed 0.5 to 2 units from the lumberjack in that direction.
            float angle = Mathf.Atan2(randomX, randomY) * 180 / Mathf.PI;
            float spawnDistance = UnityEngine.Random.Range(0.5f, 2f);
            Vector3 spawnPosition = new Vector3(lumberjack.transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * spawnDistance, 
                lumberjack.transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * spawnDistance, 0f);
            instantiatedWaterProjectile.DefineParameters(spawnPosition, currentSlideSkillDamage, 0f, -1);
        }
    }

    //
    //PARAMETERS RELEVANT TO POWERS AND SKILLS
    //

    /// <summary>
    /// Defines the damage multiplier for the hatchet when dynamic duo is active and hatchet is attacking.
    /// </summary>
    private float dynamicDuoDamageMultiplier = 0.25f;

    /// <summary>
    /// Sets the damage modifier for the hatchet when dynamic duo is active and hatchet is attacking.
    /// </summary>
    public void SetDynamicDuoDamageModifier(float modifier)
    {
        dynamicDuoDamageMultiplier = modifier;
    }

    /// <summary>
    /// Retrieves the current damage multiplier for the hatchet when dynamic duo is active and hatchet is attacking.
    /// </summary>
    public float GetDynamicDuoDamageModifier()
    {
        return dynamicDuoDamageMultiplier;
    }

    /// <summary>
    /// Sets the dash damage modifier whenever a Hatchet is summoned from the Lumberjack.
    /// </summary>
    public void SetDynamicDuoDashModifier(float modifier)
    {
        dynamicDuoDashModifier = modifier;
    }

    /// <summary>
    /// Defines the dash damage modifier whenever a Hatchet is summoned from the Lumberjack.
    /// </summary>
    private float dynamicDuoDashModifier = 1.25f;

    /// <summary>
    /// Activates the dynamic duo healing power.
    /// </summary>
    public void ActivateDynamicDuoHeal()
    {
        isDynamicDuoHealingActive = true;
    }

    /// <summary>
    /// Returns whether dynamic duo healing is currently active.
    /// </summary>
    public bool IsDynamicDuoHealingActive()
    {
        return this.isDynamicDuoHealingActive;
    }

    /// <summary>
    /// Returns whether dynamic duo is active.
    /// </summary>
    public bool IsDynamicDuoActive()
    {
        // Dynamic duo counts as active exactly while the hatchet sits on the shoulder.
        if (currentState == CombatState.OnShoulder)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Learns the skill animal friend.
    /// </summary>
    public void LearnAnimalFriend()
    {
        isAnimalFriendLearned = true;
        // Learning the skill sets the bonus to 1 rather than adding to it, so calling it twice
        // still gives 1.
        bonusLumber = 1;
    }

    /// <summary>
    /// Increases the level of the animal friend skill.
    /// </summary>
    public void IncreaseAnimalFriendLevel()
    {
        // The level starts at 1, so the first increase reaches 2 and sets tree damage to 3. The
        // second increase, level 3, enables the magnet radius. Further levels change nothing here.
        animalFriendLevel++;
        if(animalFriendLevel == 2)
        {
            damageToTree = 3;
        }
        else if(animalFriendLevel == 3)
        {
            magnetRadius.SetActive(true);
        }
    }

    /// <summary>
    /// Defines the amount of water spheres that will be spawned.
    /// </summary>
    /// <param name="amount"></param>
    public void SetWaterSphereAmount(int amount)
    {
        waterSphereAmount = amount;
    }

    /// <summary>
    /// Sets explosion power on attacks.
    /// </summary>
    public void SetTreeExplosionParameters(int damage)
    {
        // Once set, explosions stay on for every later tree hit. They spawn at the hatchet's
        // position and use the player's crit chance.
        shouldSpawnExplosionOnTreeHit = true;
        treeExplosionDamage = damage;
    }

    /// <summary>
    /// Defines the amount of rotations that the swirling log makes.
    /// </summary>
    public void SetSwirlingLogRotationAmount(int amount)
    {
        swirlingLogRotationAmount = amount;
    }

    //
    //PROJECTILE SPAWNING SKILLS
    //

    void ShootWaterGun()
    {
        Vector2 crosshairPosition = lumberjack.GetCrosshairPosition();
    }
}
