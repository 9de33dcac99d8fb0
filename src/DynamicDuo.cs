/*
 * Skill that sends the lumberjack's hatchet through its dynamic-duo move and uses the hatchet both
 * to check usability and to apply the effect. Level-ups raise the hatchet's damage and dash
 * modifiers. The cooldown advances only while the hatchet is neither returning to the player nor
 * attached.
 */
using UnityEngine;

public class DynamicDuo : CharacterSkill
{
    private Lumberjack lumberjack;
    private Hatchet hatchet;

    private bool isGoingToAxel;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Level 1 sets no modifiers; levels 2 to 5 overwrite both, so damage goes 0.35, 0.5, 0.75,
        // 1 and dash goes 1.35, 1.5, 1.75, 2.
        if (currentLevel == 2)
        {
            hatchet.SetDynamicDuoDamageModifier(0.35f);
            hatchet.SetDynamicDuoDashModifier(1.35f);
        }
        else if (currentLevel == 3)
        {
            hatchet.SetDynamicDuoDamageModifier(0.5f);
            hatchet.SetDynamicDuoDashModifier(1.5f);
        }
        else if (currentLevel == 4)
        {
            hatchet.SetDynamicDuoDamageModifier(0.75f);
            hatchet.SetDynamicDuoDashModifier(1.75f);
        }
        else if (currentLevel == 5)
        {
            hatchet.SetDynamicDuoDamageModifier(1);
            hatchet.SetDynamicDuoDashModifier(2f);
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        // Requires the stage's player to be a Lumberjack, since the next line dereferences the
        // cast result.
        lumberjack = StageManager.instance.player as Lumberjack;
        hatchet = lumberjack.GetHatchet();
    }

    public override bool CanUseSkill(Transform characterTransform)
    {
        return hatchet.CanUseSkill(true);
    }

    public override void ProcessSkillCooldown()
    {
        // While the hatchet is flying back the timer is frozen. The flag clears once the hatchet
        // reattaches or stops repositioning, and counting resumes on a later frame.
        if (isGoingToAxel)
        {
            if (lumberjack.IsHatchedAttached())
            {
                isGoingToAxel = false;
            }

            if (!hatchet.IsHatchetRepositioning())
            {
                isGoingToAxel = false;
            }
        }
        else
        {
            // The cooldown ticks only while the hatchet is detached from the lumberjack.
            if (!lumberjack.IsHatchedAttached())
            {
                base.ProcessSkillCooldown();
            }
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (hatchet.CanUseSkill(true))
        {
            hatchet.InitiateDynamicDuo(_critChance);
            isGoingToAxel = true;
            // Empties the skill indicator at once so the UI shows the cooldown starting.
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0, skillSlotIndex);
            isInCooldown = true;
        }
    }
}
