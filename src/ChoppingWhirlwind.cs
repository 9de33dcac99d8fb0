/*
 * Charged spin skill that holds at most one ChoppingWhirlwindEffect at a time. ApplySkillEffect
 * spawns the effect and begins charging, and ReleaseSkillCharge starts its spin and the cooldown.
 * FinishSkill, called by the effect when the spin ends, clears the reference so the skill can be
 * cast again. ResetSkillCharge destroys an effect that is still pending.
 */
using UnityEngine;

public class ChoppingWhirlwind : CharacterSkill
{
    public GameObject skillPrefab;
    public float rotationDuration;
    public float rotationSpeed = 1f;
    public float chargeDuration;
    private int chargesAmount = 3;
   


    private bool isCharging;
    private ChoppingWhirlwindEffect currentWhirlwindEffect;
    private bool shouldIncreaseMovementSpeed;
    private bool isLastSpinPoweredUp;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Level 2 cuts 20% from all three cooldown values, e.g. 10 s becomes 8 s.
            skillCooldown -= skillCooldown * 0.2f;
            baseSkillCooldown -= baseSkillCooldown * 0.2f;
            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.2f;
        }
        else if (currentLevel == 3)
        {
            rotationSpeed = 1.3f;
        }
        else if (currentLevel == 4)
        {
            shouldIncreaseMovementSpeed = true;
        }
        else if (currentLevel == 5)
        {
            isLastSpinPoweredUp = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Ignored while an effect exists or is charging, so repeated presses don't stack
        // whirlwinds.
        if (currentWhirlwindEffect == null && !isCharging)
        {
            isCharging = true;
            currentWhirlwindEffect = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<ChoppingWhirlwindEffect>();
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.PrepareForChargedSkill(this);
            // Damage adds the rounded-up hoard buff share, e.g. 10 with 0.25 gives 10 + 3 = 13.
            currentWhirlwindEffect.DefineParameters(this, lumberjack, skillDamage + Mathf.CeilToInt(skillDamage * lumberjack.GetHoardersPrideDamageBuff()),
                skillKnockback, _critChance, chargeDuration, chargesAmount, rotationDuration, shouldIncreaseMovementSpeed, isLastSpinPoweredUp);
        }
    }

    public override void ReleaseSkillCharge(Vector3 position, Vector3 direction, Transform characterTransform, float critChance)
    {
        if (isCharging)
        {
            currentWhirlwindEffect.StartRotating(rotationSpeed);
            isCharging = false;
            // The cooldown starts at release, not at cast.
            isInCooldown = true;
        }
    }

    public void FinishSkill()
    {
        currentWhirlwindEffect = null;
    }

    public override void IncreaseSkillCharge()
    {
        if (isCharging)
        {
            currentWhirlwindEffect.IncreaseSkillCharge();
        }
    }

    public override void ResetSkillCharge()
    {
        base.ResetSkillCharge();
        isCharging = false;

        if(currentWhirlwindEffect != null)
        {
            currentWhirlwindEffect.ResetCharge();
        }
        currentWhirlwindEffect = null;
    }

    public void DecreaseChargingTime(float percentageAmount)
    {
        // Takes a fraction, e.g. 0.2 turns 1.0 s into 0.8 s; only effects created afterwards see
        // it, because DefineParameters copies the duration.
        chargeDuration -= chargeDuration * percentageAmount;
    }
}
