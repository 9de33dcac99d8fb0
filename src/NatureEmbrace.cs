/*
 * A skill that summons tree statues using the same charge scheme as MoonAllure. Each cast spends
 * one use and passes the level settings to a new TreeStatue, and DecreaseAmountOfSummonedStatues
 * returns a use and clears the cooldown. Because ProcessSkillCooldown is empty, no timer does
 * this.
 */
using UnityEngine;

public class NatureEmbrace : CharacterSkill {
    public GameObject statuePrefab;
    public int sculptsNeededToComplete = 5;
    public int amountOfStatuesSummoned;
    public float skillDuration;
    public float skillRange;
    public float healChance;
    private bool shouldCauseBleed;
    private bool isMaxLevel;
    private bool isFirstUse = true;

    public override void LevelUpSkill() {
        base.LevelUpSkill();
        // Level 2 adds 2 range, level 3 turns on bleed, level 4 adds 2 seconds, and level 5 sets
        // the max-level flag passed to the statue.
        if (currentLevel == 2) {
            skillRange += 2;
        } else if (currentLevel == 3) {
            shouldCauseBleed = true;
        } else if (currentLevel == 4) {
            skillDuration += 2;
        } else if (currentLevel == 5) {
            isMaxLevel = true;
        }
    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance) {
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }
        TreeStatue treeStatue = Instantiate(statuePrefab, position, Quaternion.identity).GetComponent<TreeStatue>();
        Sculptor sculptor = StageManager.instance.player.GetComponent<Sculptor>();
        treeStatue.DefineParameters(this, skillDamage, skillKnockback, _critChance, sculptsNeededToComplete, skillDuration, skillRange,shouldCauseBleed, isMaxLevel, healChance);
        currentNumberOfUses--;
        amountOfStatuesSummoned++;
        UpdateNumberOfUses(false);
        // Reaching zero empties the skill indicator and marks the skill as in cooldown until a use
        // is returned.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = 0;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0, skillSlotIndex);
            isInCooldown = true;
        }

    }
    public override void ProcessSkillCooldown()
    {

    }
    public void DecreaseAmountOfSummonedStatues()
    {
        amountOfStatuesSummoned--;
        // Undoes the bookkeeping of a cast: one statue fewer and one use more.
        currentNumberOfUses++;
        isInCooldown = false;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1, skillSlotIndex);
        UpdateNumberOfUses(false);
    }
    public void IncreaseSkillDuration()
    {
        skillDuration += 2;
    }
    public void IncreaseSkillRange()
    {
        // The range is handed over as a value at summon time, so only statues summoned afterwards
        // get the larger range.
        skillRange += 1;
    }
}
