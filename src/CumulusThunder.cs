/*
 * A charged elixir skill. The first activation spawns a charging attack object at the character,
 * gives it the skill's current stats and puts the player into charged-skill mode. Releasing or
 * resetting tells that object to fire. While a charge runs or the object is still alive,
 * currentEffect and isCharging block a second activation. Cooldown starts either on release or
 * when the attack object calls back through SkillHasBeenPerformed.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "CumulusThunder", menuName = "Player/ElixirSkill/CumulusThunder")]
public class CumulusThunder : ElixirSkill
{
    public GameObject skillPrefab;

    private CumulusThunderAttack currentEffect;

    public float chargeDuration;
    private bool isCharging;

    public float timeBetweenExtraLightning;
    private bool shouldSpawnExtraLightning;

    // Skill attributes
    private int chargesAmount = 1;
    private float sizeMultiplier = 1f;

    /// <summary>
    /// Each level adds one cumulative change. The attack object copies its stats in
    /// DefineParameters at activation, so a level-up during a charge only affects the next cast.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            chargingMovementSpeedDebuff -= 0.3f;
        }
        else if (currentLevel == 3)
        {
            shouldSpawnExtraLightning = true;
        }
        else if (currentLevel == 4)
        {
            timeBetweenExtraLightning /= 2f;
        }
        else if (currentLevel == 5)
        {
            chargingMovementSpeedDebuff = 0f;
            sizeMultiplier += 0.5f;
        }
    }

    // Skill effect
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // currentEffect reads as null again once the attack object destroys itself after firing,
        // and that is what allows the next activation.
        if (currentEffect == null && !isCharging)
        {
            isCharging = true;
            currentEffect = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<CumulusThunderAttack>();
            StageManager.instance.player.PrepareForChargedSkill(this);
            currentEffect.DefineParameters(this, skillDamage, _critChance, shouldSpawnExtraLightning, timeBetweenExtraLightning, sizeMultiplier, chargesAmount, chargeDuration);
        }
    }

    public override void ReleaseSkillCharge(Vector3 position, Vector3 direction, Transform characterTransform, float critChance)
    {
        if (isCharging)
        {
            currentEffect.ReleaseCharge();
            isCharging = false;
            isInCooldown = true;
        }
    }

    public override void ResetSkillCharge()
    {
        if (isCharging)
        {
            currentEffect.ReleaseCharge();
            isCharging = false;
            isInCooldown = true;
        }
    }

    public void SkillHasBeenPerformed()
    {
        isCharging = false;
        isInCooldown = true;
    }
}
