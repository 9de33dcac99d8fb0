/*
 * Runs a charged whirlwind in two phases driven by Update. While charging, a shrinking circle
 * follows the lumberjack, and each time it empties the charge level rises, up to chargesAmount.
 * StartRotating switches to the spin phase, where the charge level sets duration and damage. The
 * spin ends on a dash or a timeout by undoing the speed buff, notifying skill and lumberjack, and
 * playing Stop. DefineParameters must run before the first Update, because Update reads the
 * lumberjack it stores.
 */
using UnityEngine;

public class ChoppingWhirlwindEffect : MonoBehaviour
{
    public Transform circleIndicator;
    public SoundEffectsManager soundEffectsManager;
    public ChoppingSkillDamageCollider skillDamageCollider;
    public Animator animator;
    public GameObject damageEffect;
    public GameObject hatchetWaterEffect;
    public SkillDamageCollider hatchetWaterEffectDamageCollider;

    private ChoppingWhirlwind skill;
    private float initialScale;
    private float elapsedTime;
    private float chargeDuration;
    private int chargesAmount;
    private Lumberjack lumberjack;
    private float rotationDuration;
    /// <summary>
    /// Starts at 1, so with three charges the circle must empty twice to reach the top level.
    /// </summary>
    private int currentCharge;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private bool isRotating;
    private bool isVanishing;
    private float currentRotationDuration;
    private bool shouldIncreaseMovementSpeed;
    private bool isLastSpinPoweredUp;
    /// <summary>
    /// Guards the final-second buff so that it applies once per spin.
    /// </summary>
    private bool lastSpinBuffed;

    public void DefineParameters(ChoppingWhirlwind _skill, Lumberjack _lumberjack, int _skillDamage, float _skillKnockback, float _critChance, float _preparationDuration, int _chargesAmount, float _rotationDuration, bool _shouldIncreaseMovementSpeed, bool _isLastSpinPoweredUp)
    {
        skill = _skill;
        lumberjack = _lumberjack;
        chargeDuration = _preparationDuration;
        initialScale = circleIndicator.localScale.x;
        elapsedTime = 0;
        currentCharge = 1;
        rotationDuration = _rotationDuration;
        shouldIncreaseMovementSpeed = _shouldIncreaseMovementSpeed;
        isLastSpinPoweredUp = _isLastSpinPoweredUp;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        chargesAmount = _chargesAmount;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isRotating)
        {
            circleIndicator.transform.position = lumberjack.transform.position;
            if (currentCharge < chargesAmount)
            {
                float multiplier = 0; 
                if (lumberjack.IsMoving())
                {
                    multiplier = 0.4f;
                }

                // Moving slows charging to 60%, e.g. a 0.02 s frame adds 0.012 s, so a 1 s charge
                // takes about 1.67 s.
                elapsedTime += Time.deltaTime - (Time.deltaTime * multiplier);
                // Shrinks from initialScale toward 0 as progress nears 1; Lerp clamps any
                // overshoot.
                float scale = Mathf.Lerp(initialScale, 0, elapsedTime / chargeDuration);
                circleIndicator.localScale = new Vector3(scale, scale, circleIndicator.localScale.z);

                if (elapsedTime > chargeDuration)
                {
                    elapsedTime = 0f;
                    currentCharge++;
                    lumberjack.UpdateSkillCharge(currentCharge);

                    if (currentCharge == chargesAmount)
                    {
                        circleIndicator.gameObject.SetActive(false);
                    }
                    else
                    {
                        circleIndicator.localScale = new Vector3(initialScale, initialScale, circleIndicator.localScale.z);
                    }
                }
            }
        }
        else if (!isVanishing)
        {
            // Keeps the spin 0.16 above the lumberjack, the same offset BeaverBubbles uses for a
            // held hatchet.
            transform.position = new Vector3(lumberjack.transform.position.x, lumberjack.transform.position.y + 0.16f, transform.position.z);
            lumberjack.UpdateWhirlwindIndicator(elapsedTime / currentRotationDuration);
            elapsedTime += Time.deltaTime;
            if (isLastSpinPoweredUp && !lastSpinBuffed)
            {
                // Fires once during the last second, e.g. after 5 s of a 6 s spin; damage gets an
                // extra 1.5 times, so charge 2 with 10 damage becomes ceil(37.5) = 38, and the
                // effect grows 3 times.
                if (elapsedTime > currentRotationDuration - 1)
                {
                    lastSpinBuffed = true;
                    if (currentCharge == 1)
                    {
                        skillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 1.5f), skillKnockback, critChance, damageEffect, true);
                    }
                    else if (currentCharge == 2)
                    {
                        skillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 1.5f * 2.5f), skillKnockback, critChance, damageEffect, true);
                    }
                    else if (currentCharge == 3)
                    {
                        skillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 1.5f * 5), skillKnockback, critChance, damageEffect, true);
                    }

                    transform.localScale *= 3;
                }
            }

            // A dash cancels the spin early with the same teardown as a timeout; setting
            // isVanishing skips the timeout block below and all later Update work.
            if(lumberjack.IsLumberjackDashing())
            {
                if (shouldIncreaseMovementSpeed)
                {
                    // Matches the 0.3 increase made in StartRotating.
                    lumberjack.DecreaseStatus(StatName.MovementSpeed, 0.3f);
                }
                lumberjack.HideWhirlwindIndicator();
                skill.FinishSkill();
                lumberjack.FinishChoppingWhirlwind();
                animator.Play("Stop");
                isVanishing = true;
            }

            if (elapsedTime > currentRotationDuration && !isVanishing)
            {
                if (shouldIncreaseMovementSpeed)
                {
                    lumberjack.DecreaseStatus(StatName.MovementSpeed, 0.3f);
                }
                lumberjack.HideWhirlwindIndicator();
                skill.FinishSkill();
                lumberjack.FinishChoppingWhirlwind();
                animator.Play("Stop");
                isVanishing = true;
            }
        }
    }

    public void StartRotating(float rotationSpeed)
    {
        // Animator speed follows rotationSpeed, so level 3's 1.3 plays the spin animation 30%
        // faster.
        animator.speed = rotationSpeed;
        // Resets the timer shared with charging, so that it now measures spin time.
        elapsedTime = 0;
        isRotating = true;
        lumberjack.InitiateChoppingWhirlwind(rotationSpeed);
        lumberjack.ShowWhirlwindIndicator();
        circleIndicator.gameObject.SetActive(false);
        // The charge level picks duration and damage: 1 keeps both, 2 doubles the duration with
        // ceil(2.5 times) damage, and 3 triples the duration with 5 times damage. For example,
        // rotationDuration 2 and damage 10 at charge 3 give 6 s and 50.
        if (currentCharge == 1)
        {
            currentRotationDuration = rotationDuration;
            skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        }
        else if (currentCharge == 2)
        {
            currentRotationDuration = rotationDuration * 2;
            skillDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 2.5f), skillKnockback, critChance, damageEffect, true);
        }
        else if (currentCharge == 3)
        {
            currentRotationDuration = rotationDuration * 3;
            skillDamageCollider.SetAttributes(skillDamage * 5, skillKnockback, critChance, damageEffect, true);
            // A full-charge spin turns on super-charged lumber, which DowsingLog consumes for
            // bonus damage on its next cast.
            if (lumberjack.IsSuperChargedLumberLearned())
            {
                lumberjack.ToggleSuperChargedLumber(true);
            }
        }

        // Tree-cut strength and the animator's chargeLevel both equal the charge level, 1 to 3.
        skillDamageCollider.DefineTreeCutParameters(currentCharge);
        animator.SetFloat("chargeLevel", currentCharge);
        animator.Play("Start");

        // With the hatchet attached, its water effect uses the same charge multipliers scaled by
        // the hatchet's duo modifier, e.g. 10 × 2.5 × 1.2 = 30.
        if (lumberjack.IsHatchedAttached())
        {
            hatchetWaterEffect.SetActive(true);
            if (currentCharge == 1)
            {
                hatchetWaterEffectDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * lumberjack.GetHatchet().GetDynamicDuoDamageModifier()),
                    skillKnockback, critChance, damageEffect, true);
            }
            else if (currentCharge == 2)
            {
                hatchetWaterEffectDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 2.5f * lumberjack.GetHatchet().GetDynamicDuoDamageModifier()),
                    skillKnockback, critChance, damageEffect, true);
            }
            else if (currentCharge == 3)
            {
                hatchetWaterEffectDamageCollider.SetAttributes(Mathf.CeilToInt(skillDamage * 5 * lumberjack.GetHatchet().GetDynamicDuoDamageModifier()), 
                    skillKnockback, critChance, damageEffect, true);
            }
        }

        if (shouldIncreaseMovementSpeed)
        {
            // Reversed by DecreaseStatus when the spin ends on a dash or a timeout.
            lumberjack.IncreaseStatus(StatName.MovementSpeed, 0.3f, true);
        }
    }

    private void PlayWhirlwindSound()
    {
        // Uses the Max sound variant once the final-second buff has fired.
        if (lastSpinBuffed)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Chop_Whirlwind_Max");
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Chop_Whirlwind");
        }
    }

    private void PlayHatchetWhirlwindSound()
    {
        if (lumberjack.IsHatchedAttached())
        {
            if(lastSpinBuffed)
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Chop_Whirlwind_Max_Hatchet");
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Chop_Whirlwind_Hatchet");
            }
        }
    }

    public void IncreaseSkillCharge()
    {
        // Filling the timer makes the next charging Update exceed chargeDuration and raise the
        // level at once, if charges remain.
        elapsedTime = chargeDuration;
    }

    public void ResetCharge()
    {
        // Destroying the effect cancels the charge; ChoppingWhirlwind clears its reference right
        // after.
        Destroy(gameObject);
    }
}
