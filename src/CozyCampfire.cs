/*
 * Lumber-costing skill that places a ComfyCampfireObject at the given position. Instead of
 * counting uses, the use display shows lumberCost, and ProcessSkillCooldown keeps the skill in
 * cooldown while the lumberjack holds less lumber than that. Level-ups shorten the cooldown, widen
 * the area, shorten each heal cycle and lengthen the campfire.
 */
using UnityEngine;

public class CozyCampfire : CharacterSkill
{
    public GameObject campfirePrefab;
    public int lumberCost;
    public int amountOfStatuesSummoned;
    public float skillDuration;
    public float skillAreaMultiplier = 1;
    public float timeToHeal;
    public float movSpeedBuffStrength;

    private bool isMaxLevel;
    private Lumberjack lumberjack;
    private bool movSpeedBuffActive;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            // Takes 30% off all three cooldown values, e.g. 10 s becomes 7 s.
            skillCooldown -= skillCooldown * 0.3f;
            baseSkillCooldown -= baseSkillCooldown * 0.3f;
            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.3f;
        }
        else if(currentLevel == 3)
        {
            skillAreaMultiplier = 1.3f;
        }
        else if(currentLevel == 4) 
        {
            // One unit less per heal cycle, e.g. 4 becomes 3; it must stay above zero because the
            // campfire divides by it.
            timeToHeal--;
        }
        else if(currentLevel == 5)
        {
            skillDuration *= 2;
        }
    }

    public override void UpdateNumberOfUses(bool isResource = false)
    {
        if (hasNumberOfUses)
        {
            currentNumberOfUses = lumberCost;

            if (skillType == SkillType.Active)
            {
                GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.Skill, currentNumberOfUses, skillSlotIndex, false);
            }
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        lumberjack = StageManager.instance.player as Lumberjack;
        hasNumberOfUses = true;
        // The use count mirrors lumberCost rather than counting casts.
        numberOfUses = lumberCost;
        currentNumberOfUses = numberOfUses;
    }

    public override void ProcessSkillCooldown()
    {
        // Without enough lumber, the cooldown is forced on and the fill shows 0, while the timer
        // still advances up to skillCooldown; once lumber suffices, a cooldown that has already
        // elapsed ends on the next frame.
        if(lumberjack.GetAmountOfLumber() < lumberCost)
        {
            if (isInCooldown)
            {
                if (cooldownTimer < skillCooldown)
                {
                    cooldownTimer += Time.deltaTime;
                }
                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0, skillSlotIndex);
            }
            else
            {
                isInCooldown = true;
            }
        }
        else
        {
            if (isInCooldown)
            {
                cooldownTimer += Time.deltaTime;
                // The fill runs from 0 to 1, e.g. 4 s into an 8 s cooldown shows 0.5.
                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, cooldownTimer / skillCooldown, skillSlotIndex);
                if (cooldownTimer > skillCooldown)
                {
                    cooldownTimer = 0;
                    GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1, skillSlotIndex);
                    isInCooldown = false;
                }
            }
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Lumber is checked again here and deducted after the campfire spawns, and only a
        // successful cast starts the cooldown.
        if (lumberjack.GetAmountOfLumber() >= lumberCost)
        {
            Instantiate(campfirePrefab, position, Quaternion.identity).GetComponent<ComfyCampfireObject>().
                DefineParameters(lumberjack, skillDuration, skillAreaMultiplier, timeToHeal, movSpeedBuffActive, movSpeedBuffStrength);
            lumberjack.DecreaseLumber(lumberCost);
            isInCooldown = true;
        }
    }
}
