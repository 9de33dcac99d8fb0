/*
 * Dodge skill with several charges. DecreaseCurrentNumberOfUses spends a charge per dodge, may
 * spare it at level 6, and starts a full cooldown at zero. ProcessSkillCooldown runs every frame:
 * in cooldown it counts down a timer that returns one charge, and otherwise it refills missing
 * charges one at a time. Every change to the charge count goes through UpdateNumberOfUses, which
 * also refreshes the player's optional accessibility indicator.
 */
using UnityEngine;
using System;

public class StyleAndSubstance : DodgeSkill
{
    /// <summary>
    /// Chance that a dodge keeps its charge once the level 6 upgrade is learned; 0.3 means a 30
    /// percent chance to keep it.
    /// </summary>
    private float chanceOfNotSpending = 0.3f;
    private bool shouldNotSpendCharge = false;
    private float chargeElapsedTime;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        // The accessibility indicator is seeded with the starting charge count only when that
        // setting is on.
        if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
        {
            StageManager.instance.player.UpdateDodgeAccessibilityIndicatorNumberOfUses(currentNumberOfUses);
        }
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // The same percentage goes to all three damage values so that the buffed, base and
        // unbuffed totals stay in step; e.g. 10 becomes 12 at level 2 and then 12 + ceil(3.6) = 16
        // at level 5.
        if (currentLevel == 2)
        {
            //Increase Skill Damage by 20%
            skillDamage += Mathf.CeilToInt(skillDamage * 0.2f);

            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.2f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else if (currentLevel == 3)
        {
            //Increase Dash Speed by 1
            dodgeSpeed++;
        }
        else if (currentLevel == 4)
        {
            //Learn how to do Lightning on Dash Needle
            ((Seamstress)StageManager.instance.player).LearnLightningOnDashNeedle();
        }
        else if (currentLevel == 5)
        {
            //Increase Skill Damage by 30%
            skillDamage += Mathf.CeilToInt(skillDamage * 0.3f);

            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.3f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        }
        else if (currentLevel == 6)
        {
            shouldNotSpendCharge = true;
        }
    }

    /// <summary>
    /// Previews the damage after the next level for the levels that change it. At level 1 it adds
    /// the 20 percent bonus to the value without temporary buffs, e.g. 10 gives 12.
    /// </summary>
    public override int GetSkillDamageForNextLevel()
    {
        int _damage = 0;

        if (currentLevel == 1)
        {
            _damage = skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else if (currentLevel == 4)
        {
            // The level-2 bonus is already included in the current damage, so only the 30 percent
            // level-5 bonus is added here.
            _damage = skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        }
        else
        {
            _damage = base.GetSkillDamageForNextLevel();
        }

        return _damage;
    }

    public override void UpdateNumberOfUses(bool isResource = false)
    {
        base.UpdateNumberOfUses(isResource);

        if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
        {
            StageManager.instance.player.UpdateDodgeAccessibilityIndicatorNumberOfUses(currentNumberOfUses);
        }
    }

    public override void ProcessSkillCooldown()
    {
        // In cooldown, cooldownTimer fills the indicator from 0 to 1 over skillCooldown seconds.
        // When it expires, one charge is returned, not the full count.
        if (isInCooldown)
        {
            cooldownTimer += Time.deltaTime;

            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Dodge, cooldownTimer / skillCooldown);

            if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
            {
                StageManager.instance.player.UpdateDodgeAccessibilityIndicatorFill(cooldownTimer / skillCooldown);
            }

            if (cooldownTimer > skillCooldown)
            {
                //Reset Cooldown
                cooldownTimer = 0;

                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Dodge, 1);

                isInCooldown = false;

                currentNumberOfUses += 1;
                UpdateNumberOfUses();
            }
        }
        else if (currentNumberOfUses < numberOfUses)
        {
            // Outside cooldown, missing charges come back one per skillCooldown seconds.
            // chargeElapsedTime is a separate timer that each dodge resets, so dodging restarts
            // the refill progress.
            chargeElapsedTime += Time.deltaTime;

            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Dodge, chargeElapsedTime / skillCooldown, skillSlotIndex);

            if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
            {
                StageManager.instance.player.UpdateDodgeAccessibilityIndicatorFill(chargeElapsedTime / skillCooldown);
            }

            if (chargeElapsedTime > skillCooldown)
            {
                //Reset Cooldown
                chargeElapsedTime = 0;

                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Dodge, 1, skillSlotIndex);

                if (SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting())
                {
                    StageManager.instance.player.UpdateDodgeAccessibilityIndicatorFill(1);
                }

                currentNumberOfUses += 1;
                UpdateNumberOfUses();
            }
        }
    }

    public override void DecreaseCurrentNumberOfUses()
    {
        if (shouldNotSpendCharge)
        {
            // The roll is in [0, 1], so with the upgrade a roll below 0.3 keeps the charge.
            float _rolledChance = UnityEngine.Random.Range(0f, 1f);

            if (_rolledChance >= chanceOfNotSpending)
            {
                currentNumberOfUses -= 1;
            }
        }
        else
        {
            currentNumberOfUses -= 1;
        }

        //Reset the elapsed time of charge progress
        chargeElapsedTime = 0;

        UpdateNumberOfUses();

        // Reaching zero starts a fresh full cooldown. A spared charge leaves the count unchanged
        // and so cannot trigger this.
        if (currentNumberOfUses <= 0)
        {
            cooldownTimer = 0;
            isInCooldown = true;
        }
    }

}
