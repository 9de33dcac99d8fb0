/*
 * Skill that spends lumber to throw the hatchet and create a NaturePowerSpawner clone burst at the
 * hatchet, or at the player when the hatchet is attached. Its use counter shows the lumber cost
 * rather than remaining uses. The cooldown stays held while the lumberjack has less lumber than
 * that cost. Level-ups raise damage, clone count and cost, and add a second explosion with a
 * chance to refund the lumber.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NaturePower", menuName = "Player/Skill/NaturePower")]
public class NaturePower : CharacterSkill
{
    public GameObject skillPrefab;
    /// <summary>
    /// Lumber spent per cast; it starts at 3 and becomes 5 at level 3 and 8 at level 5.
    /// </summary>
    public int lumberCost = 3;
    public float delayForSecondExplosion;

    private Lumberjack lumberjack;
    private Hatchet hatchet;

    private int amountOfClones = 2;
    private bool shouldExplodeAgain;
    /// <summary>
    /// Zero until level 5, so the refund roll in ApplySkillEffect cannot succeed before then.
    /// </summary>
    private float chanceOfNoCost;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            // All three damage values grow by the same rounded-up percentage: 10 becomes 12 here,
            // and at level 4, 12 becomes 12 + ceil(3.6) = 16.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.2f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.2f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else if (currentLevel == 3)
        {
            amountOfClones = 5;
            lumberCost += 2;
            IncreaseNumberOfUses(2);
        }
        else if (currentLevel == 4)
        {
            skillDamage += Mathf.CeilToInt(skillDamage * 0.3f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.3f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        }
        else if (currentLevel == 5)
        {
            lumberCost += 3;
            shouldExplodeAgain = true;
            chanceOfNoCost = 0.15f;
        }
    }

    public override bool CanUseSkill(Transform characterTransform)
    {
        return hatchet.CanUseSkill(false);
    }

    /// <summary>
    /// Shows the cost instead of counting down; isResource is not read.
    /// </summary>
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
        hatchet = lumberjack.GetHatchet();

        // Uses are driven by lumberCost, so numberOfUses and currentNumberOfUses start equal to
        // it.
        hasNumberOfUses = true;
        numberOfUses = lumberCost;
        currentNumberOfUses = numberOfUses;
    }

    /// <summary>
    /// Preview covers the level 2 and level 4 boosts, matching LevelUpSkill's +20% and +30%.
    /// </summary>
    public override int GetSkillDamageForNextLevel()
    {
        if(currentLevel == 1)
        {
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else if(currentLevel == 3)
        {
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        }

        return base.GetSkillDamageForNextLevel();
    }

    public override void ProcessSkillCooldown()
    {
        // When lumber is short, the skill is forced into cooldown, the timer keeps growing until
        // it reaches skillCooldown, and the indicator stays empty.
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
            // When there is enough lumber, the indicator fills with the timer. A timer that
            // already reached skillCooldown while waiting ends the cooldown on the next frame.
            if (isInCooldown)
            {
                cooldownTimer += Time.deltaTime;
                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, (cooldownTimer / skillCooldown), skillSlotIndex);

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
        if(lumberjack.GetAmountOfLumber() >= lumberCost && hatchet.CanUseSkill(false))
        {
            // Direction angle in degrees for the hatchet throw.
            float directiong = Mathf.Atan2(direction.y, direction.x) * (180 / Mathf.PI);
            Vector3 spawnPosition = hatchet.transform.position;
            if (lumberjack.IsHatchedAttached())
            {
                spawnPosition = lumberjack.transform.position;
            }

            hatchet.UseSkill(directiong, true);

            NaturePowerSpawner newClone = Instantiate(skillPrefab, spawnPosition, Quaternion.identity).GetComponent<NaturePowerSpawner>();

            float skillDamageModifier = 0;
            // The super-charged buff is applied once and then switched off: damage 10 with a 0.5
            // buff gives 15.
            if (lumberjack.IsSuperChargedLumberLearned() && lumberjack.IsSuperChargedLumberActive())
            {
                skillDamageModifier = lumberjack.GetSuperChargedDamageBuff();
                lumberjack.ToggleSuperChargedLumber(false);
            }

            newClone.DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * skillDamageModifier), skillKnockback, _critChance, amountOfClones, shouldExplodeAgain, delayForSecondExplosion, skillID);
            lumberjack.DecreaseLumber(lumberCost);

            // The refund roll happens after the cost is paid and returns the full amount with a
            // 15% chance from level 5.
            if(Random.Range(0f, 1f) < chanceOfNoCost)
            {
                lumberjack.IncreaseLumber(lumberCost);
            }
            isInCooldown = true;
        }
    }
}
