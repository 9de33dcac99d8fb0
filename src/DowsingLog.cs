/*
 * Lumber-costing skill that spawns a DowsingLogAttack at the given position, configured with rows,
 * delay, pillar size and an end-of-cast recall flag. Its use display and cooldown follow the same
 * lumber rules as CozyCampfire: the display shows lumberCost, and the cooldown holds while lumber
 * is short. A cast can consume an active super-charged lumber state for bonus damage.
 */
using UnityEngine;

public class DowsingLog : CharacterSkill
{
    public GameObject skillPrefab;
    public float waterPillarSizeMultiplier = 1;
    private int amounfOfWaterRows = 1;
    public int lumberCost;
    public float delayBetweenRows;
    private Lumberjack lumberjack;
    private bool callAllPillarsAtTheEnd;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            // Each level that adds rows or the recall also raises lumberCost and the use count,
            // e.g. level 4 costs 4 lumber for 3 rows.
            lumberCost = 2;
            amounfOfWaterRows = 2;
            IncreaseNumberOfUses(1);
        }
        else if(currentLevel == 3)
        {
            waterPillarSizeMultiplier = 1.5f;
        }
        else if(currentLevel == 4)
        {
            lumberCost = 4;
            amounfOfWaterRows = 3;
            IncreaseNumberOfUses(2);
        }
        else if(currentLevel == 5)
        {
            lumberCost = 5;
            callAllPillarsAtTheEnd = true;
            IncreaseNumberOfUses(1);
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        lumberjack = StageManager.instance.player as Lumberjack;
        hasNumberOfUses = true;
        // Starts the use count at the current lumberCost; UpdateNumberOfUses later refreshes it
        // from the cost.
        numberOfUses = lumberCost;
        currentNumberOfUses = numberOfUses;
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

    public override void ProcessSkillCooldown()
    {
        // Same gating as CozyCampfire: being short on lumber forces the cooldown with a 0 fill
        // while the timer advances up to skillCooldown, so if that time has passed the cast is
        // ready on the first frame enough lumber exists.
        if (lumberjack.GetAmountOfLumber() < lumberCost)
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
        if (lumberjack.GetAmountOfLumber() >= lumberCost)
        {
            DowsingLogAttack skillObject = Instantiate(skillPrefab, position, Quaternion.identity).GetComponent<DowsingLogAttack>();

            float critChance = _critChance;
            float multiplier = 0;
            // Super-charged lumber, which ChoppingWhirlwindEffect turns on after a full-charge
            // spin, is spent here; toggling it off limits the bonus to this cast.
            if (lumberjack.IsSuperChargedLumberLearned() && lumberjack.IsSuperChargedLumberActive())
            {
                multiplier = lumberjack.GetSuperChargedDamageBuff();
                lumberjack.ToggleSuperChargedLumber(false);
            }

            // Damage adds the rounded-up bonus, e.g. 20 with a 0.5 buff gives 20 + 10 = 30;
            // without the buff the multiplier stays 0.
            skillObject.DefineParameters(direction, skillDamage + Mathf.CeilToInt(skillDamage * multiplier), skillKnockback, critChance, 
                amounfOfWaterRows, delayBetweenRows, callAllPillarsAtTheEnd, waterPillarSizeMultiplier);
            // Lumber is deducted only after the attack is spawned and configured.
            lumberjack.DecreaseLumber(lumberCost);
            isInCooldown = true;
        }
    }
}
