/*
 * Fisherman dash skill that rolls an outcome and hands the dash and underwater timings, buffed
 * damage, outcome and level to the Fisherman, which carries out the dive. LevelUpSkill moves
 * outcome weight away from Bad at levels 2 and 4, and level 3 changes no weights here. The skill
 * goes into cooldown as soon as the dive is started.
 */
using UnityEngine;

public class SubaquaticTrailblazer : FishermanRandomOutcomeSkill
{
    public float dashSpeed;
    public float dashDuration;
    public float underwaterDuration = 3;
    public GameObject damageHitEffect;

    private Fisherman fisherman;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            // Level 2 moves 0.05 of weight from Bad to Good, so the total stays the same.
            outcomeChances[(int)RandomOutcomePlayerObject.Outcome.Bad] -= 0.05f;
            outcomeChances[(int)RandomOutcomePlayerObject.Outcome.Good] += 0.05f;
        }
        else if (currentLevel == 3)
        {
        }
        else if (currentLevel == 4)
        {
            // Level 4 takes 0.05 from Bad but adds 0.05 to both Good and Great, so the total
            // weight grows by 0.05.
            outcomeChances[(int)RandomOutcomePlayerObject.Outcome.Bad] -= 0.05f;
            outcomeChances[(int)RandomOutcomePlayerObject.Outcome.Good] += 0.05f;
            outcomeChances[(int)RandomOutcomePlayerObject.Outcome.Great] += 0.05f;
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        // Cached for ApplySkillEffect, so InitializeSkill must run before the skill is used.
        fisherman = (Fisherman)StageManager.instance.player;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        int outcomeIndex = DefineOutcome();

        // Damage includes the GetHoardersPrideDamageBuff share rounded up, and currentLevel is
        // passed on so level-dependent effects are decided by the receiver.
        fisherman.InitiateSubaquaticTrailblazer(dashDuration, underwaterDuration, direction, skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()),
            skillKnockback, damageHitEffect, dashSpeed, outcomeIndex, currentLevel);

        isInCooldown = true;
    }
}
