/*
 * Runs the charged dual-axes skill, which follows the blacksmith. DefineParameters starts a charge
 * loop sound, and Update shrinks the circle indicator to zero over the charge time and then marks
 * the skill fully charged. StartAttack either cancels an unfinished charge and destroys this
 * object, or spawns a swipe parented here (plus two angled swipes with the Water augment), hands
 * the attack to the blacksmith and starts the cooldown. While the attack runs, Update keeps aiming
 * at the pointer. The swipe calls SpawnFireballProjectile with the Fire augment and FinishAttack
 * at the end, which can add a wind wave before this object is destroyed.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class DualAxesStressTest : MonoBehaviour
{
    public GameObject hanviltonChargedIndicator;

    public GameObject dualAxesSwipePrefab;
    public Transform dualAxesSwipeSpawnPoint;
    public Transform dualAxesWaterSwipeSpawnPoint, dualAxesWaterSwipeSpawnPoint2;
    public GameObject windCuttingWave;
    public GameObject fireballProjectile;

    public Transform circleIndicator;
    public SoundEffectsManager soundEffectsManager;

    private StressTest skill;
    private float initialScale, elapsedTime;
    private bool isFullyCharged;
    private float chargeDuration;
    private Blacksmith blacksmith;

    private int skillDamage, attackAmount, currentFireballNumber;
    private float skillKnockback, critChance, animationSpeed;
    private bool isAttacking;
    private DualAxe dualAxes;

    /// <summary>
    /// Both destroy and disable stop the loop, so the charge sound ends however the object is
    /// removed or switched off.
    /// </summary>
    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(StressTest _skill, DualAxe weapon, Blacksmith _blacksmith, int _skillDamage, float _skillKnockback, float _critChance, float _preparationDuration, int _attackAmount, float _animationSpeed)
    {
        skill = _skill;
        blacksmith = _blacksmith;
        chargeDuration = _preparationDuration;
        // This captures the indicator's starting x scale for the shrink in Update. The same value
        // is used for y, so the indicator shrinks evenly.
        initialScale = circleIndicator.localScale.x;
        dualAxes = weapon;
        elapsedTime = 0;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        attackAmount = _attackAmount;
        animationSpeed = _animationSpeed;

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Charge_Up");
    }

    // Update is called once per frame
    void Update()
    {
        // This object follows the blacksmith every frame, 0.16 above its position, and keeps its
        // own z.
        transform.position = new Vector3(blacksmith.transform.position.x, blacksmith.transform.position.y + 0.16f, transform.position.z);

        if (isAttacking == false)
        {
            if(isFullyCharged == false)
            {
                elapsedTime += Time.deltaTime;
                // The scale falls linearly to 0. For example, with a 2 second charge and a
                // starting scale of 1, it reaches 0.75 at 0.5 s. Lerp clamps t, so the scale stays
                // at 0 past the end.
                float newScale = Mathf.Lerp(initialScale, 0, elapsedTime / chargeDuration);
                circleIndicator.localScale = new Vector3(newScale, newScale, circleIndicator.localScale.z);
                
                // Once the duration has passed, the timer is reset, the indicator is hidden and a
                // charged marker is spawned. isFullyCharged keeps this branch from running again.
                if(elapsedTime > chargeDuration)
                {
                    skill.SetFullyChargedStatus(true);
                    elapsedTime = 0;
                    isFullyCharged = true;
                    circleIndicator.gameObject.SetActive(false);
                    Instantiate(hanviltonChargedIndicator, blacksmith.transform.position, Quaternion.identity);

                    soundEffectsManager.StopLoopSound();
                    soundEffectsManager.PlaySound("event:/SFX/Player/Axel/1st_Charge");
                }
            }
        }
        else
        {
            Vector3 _pointerPos;

            // A gamepad aims with the crosshair. Otherwise the mouse's screen position is turned
            // into a world point through the main camera.
            if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
            {
                _pointerPos = StageManager.instance.GetCrosshairPosition();
            }
            else
            {
                _pointerPos = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            }

            Vector3 direction = (_pointerPos - transform.position).normalized;
            // The aim direction's Atan2, in degrees, becomes the z rotation; a pointer straight
            // above gives 90. Swipes parented here turn with it.
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }
    }

    public void StartAttack()
    {
        // Releasing before full charge cancels the skill: the loop sound stops, the blacksmith is
        // told the charge was released, and this object is destroyed with no attack.
        if (isFullyCharged == true)
        {
            elapsedTime = 0;
            isAttacking = true;

            Vector3 _pointerPos;

            if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
            {
                _pointerPos = StageManager.instance.GetCrosshairPosition();
            }
            else
            {
                _pointerPos = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            }

            // Update aims only while attacking, so the first aim is set here before the swipe is
            // spawned facing it.
            Vector3 direction = (_pointerPos - transform.position).normalized;
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);

            DualAxesSwipe swipe = Instantiate(dualAxesSwipePrefab, dualAxesSwipeSpawnPoint.position, Quaternion.identity).GetComponent<DualAxesSwipe>();
            swipe.transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
            // The swipe is parented after its world rotation is set, so it moves and turns with
            // this object as the aim follows the pointer.
            swipe.transform.parent = transform;
            swipe.transform.localScale *= dualAxes.weaponSwipeSizeMultiplier;
            DualAxesDamageCollider swipeDamageCollider = swipe.GetComponent<DualAxesDamageCollider>();
            swipeDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance);
            // The swipe starts on animation index 1, and attackAmount is the number of slashes it
            // plays before it ends.
            swipe.DefineParameters(1, attackAmount, dualAxes.GetCurrentElementalAugment());
            swipe.DefineStressTestSkill(this, animationSpeed);
            swipeDamageCollider.skillID = 116;
            swipeDamageCollider.isStressTest = true;


            // With Water, two extra swipes are added at 15 degrees either side. They are flagged
            // as water effects, so they skip food, fireballs, heroic axes and FinishAttack; only
            // the main swipe ends the skill.
            if (dualAxes.GetCurrentElementalAugment() is ElementalAugmentType.Water)
            {
                DualAxesSwipe swipe2 = Instantiate(dualAxesSwipePrefab, dualAxesWaterSwipeSpawnPoint.position, Quaternion.identity).GetComponent<DualAxesSwipe>();
                DualAxesDamageCollider swipeDamageCollider2 = swipe2.GetComponent<DualAxesDamageCollider>();
                swipeDamageCollider2.SetAttributes(skillDamage, skillKnockback, critChance);
                swipe2.DefineParameters(1, attackAmount, ElementalAugmentType.Water, _isWaterAugmentEffect: true);
                swipe2.DefineStressTestSkill(this, animationSpeed);
                swipe2.transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + 15);
                swipeDamageCollider2.skillID = 116;
                swipeDamageCollider2.isStressTest = true;
                swipe2.transform.parent = transform;
                swipe2.transform.localScale *= dualAxes.weaponSwipeSizeMultiplier;

                DualAxesSwipe swipe3 = Instantiate(dualAxesSwipePrefab, dualAxesWaterSwipeSpawnPoint2.position, Quaternion.identity).GetComponent<DualAxesSwipe>();
                DualAxesDamageCollider swipeDamageCollider3 = swipe3.GetComponent<DualAxesDamageCollider>();
                swipeDamageCollider3.SetAttributes(skillDamage, skillKnockback, critChance);
                swipe3.DefineParameters(1, attackAmount, ElementalAugmentType.Water, _isWaterAugmentEffect: true);
                swipe3.DefineStressTestSkill(this, animationSpeed);
                swipe3.transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z - 15);
                swipe3.transform.parent = transform;
                swipe3.transform.localScale *= dualAxes.weaponSwipeSizeMultiplier;
                swipeDamageCollider3.skillID = 116;
                swipeDamageCollider3.isStressTest = true;
            }

            blacksmith.InitiateDualAxesStressTest(animationSpeed, this);

            // The cooldown starts when the attack starts, and the charged status is cleared at the
            // same moment.
            skill.isInCooldown = true;
            skill.SetFullyChargedStatus(false);
        }
        else
        {
            soundEffectsManager.StopLoopSound();
            blacksmith.ReleasedStressTestCharge();
            skill.SetFullyChargedStatus(false);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Takes the same cancel path as an early release, but is callable from outside at any time.
    /// </summary>
    public void ResetCharge()
    {
        skill.SetFullyChargedStatus(false);
        blacksmith.ReleasedStressTestCharge();
        soundEffectsManager.StopLoopSound();
        Destroy(gameObject);
    }

    public void FinishAttack()
    {
        // With the Wind augment, the end of the attack sends a cutting wave along the current aim.
        // It deals three times the weapon damage rather than the skill damage; for example, 10
        // becomes 30.
        if (dualAxes.GetCurrentElementalAugment() == ElementalAugmentType.Wind)
        {
            SkillDamageCollider _collider = Instantiate(windCuttingWave, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
            _collider.SetAttributes(dualAxes.weaponDamage * 3, 0, critChance, true);
            _collider.transform.eulerAngles = transform.eulerAngles;
            _collider.skillID = 116;
        }

        // Destroy takes effect at the end of the frame, so the blacksmith call after it still
        // runs.
        Destroy(gameObject);
        blacksmith.FinishDualAxesStressTest();
    }

    public void SpawnFireballProjectile()
    {
        SkillDamageCollider _collider = Instantiate(fireballProjectile, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
        _collider.SetAttributes(dualAxes.weaponDamage, 0, critChance, true);
        _collider.skillID = 116;

        // Fireballs cycle through offsets of +15, 0 and -15 degrees from this object's local z
        // angle, and then the counter resets. So every three calls make one fan.
        if(currentFireballNumber == 0)
        {
            _collider.transform.eulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + 15);
            currentFireballNumber += 1;
        }
        else if (currentFireballNumber == 1)
        {
            _collider.transform.eulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
            currentFireballNumber += 1;
        }
        else if (currentFireballNumber == 2)
        {
            _collider.transform.eulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - 15);
            currentFireballNumber = 0;
        }
    }
}
