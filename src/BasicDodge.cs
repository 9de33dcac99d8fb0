/*
 * Advances the dodge cooldown while one is active, feeding the elapsed fraction of skillCooldown
 * to the gameplay dodge indicator and, when the accessibility setting is on, to the player's own
 * indicator.
 */
using UnityEngine;

public class BasicDodge : DodgeSkill
{
    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    public override void ProcessSkillCooldown()
    {
        if (isInCooldown)
        {
            cooldownTimer += Time.deltaTime;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Dodge, cooldownTimer / skillCooldown, 0);

            if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
            {
                StageManager.instance.player.UpdateDodgeAccessibilityIndicatorFill(cooldownTimer / skillCooldown);
            }

            // The test is strictly greater than, so the fill can pass 1 by up to a frame before
            // the reset sets it back to exactly 1 and ends the cooldown.
            if (cooldownTimer > skillCooldown)
            {
                cooldownTimer = 0;
                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Dodge, 1.0f, 0);
                isInCooldown = false;

                UpdateNumberOfUses(false);
            }
        }
    }
}
