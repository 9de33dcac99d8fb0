/*
 * Active Lumberjack skill that spends lumber instead of charges. Each cast needs at least
 * lumberCost lumber; it spawns a StakeLanceAttack at range along the aim direction and then
 * subtracts the cost. The uses counter in the UI shows the lumber cost. ProcessSkillCooldown keeps
 * the skill in cooldown while lumber is short and fills the indicator only once enough lumber is
 * held. Level-ups raise stake count and cost, halve the stake delay and at level 5 add the final
 * impact stake.
 */
using UnityEngine;

public class StakeLance : CharacterSkill
{
    public GameObject skillPrefab;

    public int lumberCost;

    public float range;

    public float skillRadius;

    public float delayBetweenStakes;

    private bool isImpactWaveActive;

    public float lastStakeSizeMultiplier = 2f;

    private int stakeAmount = 1;

    private Lumberjack lumberjack;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Example: level 2 costs 2 lumber for 3 stakes, level 4 costs 3 for 5 stakes, and level 5
        // costs 5 and turns on the impact stake.
        if (currentLevel == 2)
        {
            lumberCost = 2;
            stakeAmount = 3;
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 3)
        {
            // Halves the current delay, so the result depends on the value set before this level.
            delayBetweenStakes *= 0.5f;
        }
        else if (currentLevel == 4)
        {
            lumberCost = 3;
            stakeAmount = 5;
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 5)
        {
            lumberCost = 5;
            isImpactWaveActive = true;
            IncreaseNumberOfUses(2);
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        lumberjack = StageManager.instance.player as Lumberjack;
        // Makes the skill counted, so UpdateNumberOfUses shows the lumber cost instead of skipping
        // the update.
        hasNumberOfUses = true;
        numberOfUses = lumberCost;
        currentNumberOfUses = numberOfUses;
        UpdateNumberOfUses(true);
    }

    public override void UpdateNumberOfUses(bool isResource = false)
    {
        if (hasNumberOfUses)
        {
            // The counter displays the current lumber cost, not a number of remaining casts.
            currentNumberOfUses = lumberCost;
            if (skillType == SkillType.Active)
            {
                GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.Skill, currentNumberOfUses, skillSlotIndex);
            }
        }
    }

    public override void ProcessSkillCooldown()
    {
        // While lumber is short the timer still runs, roughly up to skillCooldown, but the bar
        // stays empty. If that wait has already passed, the skill becomes ready about one frame
        // after enough lumber arrives.
        if (lumberjack.GetAmountOfLumber() < lumberCost)
        {
            if (isInCooldown)
            {
                if (cooldownTimer < skillCooldown)
                {
                    cooldownTimer += Time.deltaTime;
                }
                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0f, skillSlotIndex);
            }
            else
            {
                isInCooldown = true;
            }
        }
        else
        {
            if (!isInCooldown)
            {
                // Outside cooldown with enough lumber, there is nothing to update.
                return;
            }
            cooldownTimer += Time.deltaTime;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, cooldownTimer / skillCooldown, skillSlotIndex);
            if (cooldownTimer > skillCooldown)
            {
                cooldownTimer = 0f;
                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1f, skillSlotIndex);
                isInCooldown = false;
            }
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (lumberjack.GetAmountOfLumber() >= lumberCost)
        {
            // The degree conversion and back gives a unit vector whatever the length of direction.
            // For example, (0, 2) gives 90°, so the target lies range units straight above the
            // character, with z forced to 0.
            float angle = Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI;
            Vector3 targetPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);
            float superChargedBuff = 0f;
            // The super-charged buff is used up by this cast: it is read, then switched off.
            if (lumberjack.IsSuperChargedLumberLearned() && lumberjack.IsSuperChargedLumberActive())
            {
                superChargedBuff = lumberjack.GetSuperChargedDamageBuff();
                lumberjack.ToggleSuperChargedLumber(false);
            }
            // Damage example: skillDamage 10 with a 0.5 buff gives 10 + ceil(5.0) = 15.
            Object.Instantiate(skillPrefab, targetPosition, Quaternion.identity).GetComponent<StakeLanceAttack>().DefineParameters(skillDamage + Mathf.CeilToInt((float)skillDamage * superChargedBuff), skillKnockback, _critChance, skillRadius, delayBetweenStakes, stakeAmount, isImpactWaveActive, lastStakeSizeMultiplier);
            // Lumber is spent only after the attack exists, and the cooldown this starts is ended
            // by ProcessSkillCooldown.
            lumberjack.DecreaseLumber(lumberCost);
            isInCooldown = true;
        }
    }
}
