/*
 * A skill that summons moon statues and treats its uses as charges held by live statues, not as a
 * timed cooldown. Each cast spends one use and hands the level-driven settings to the new
 * MoonStatue. When that statue vanishes, it calls DecreaseAmountOfSummonedStatues, which returns
 * the use and lifts the cooldown.
 */
using UnityEngine;

public class MoonAllure : CharacterSkill {
    public GameObject statuePrefab;
    public int sculptsNeededToComplete = 5;
    public int amountOfStatuesSummoned;
    public float skillDuration;
    public float skillRange;
    public float suctionPower;
    
    public float meteoriteRotationSpeed;
    private bool isFirstMeteoriteActive;
    private bool isSecondMeteoriteActive;
    private bool shouldCauseSlow;
    private bool isFirstUse = true;

    /// <summary>
    /// Levels 2 and 5 switch on the first and second orbiting meteorites, level 3 turns on the
    /// eclipse slow, and level 4 adds 2 seconds of suction.
    /// </summary>
    public override void LevelUpSkill() {
        base.LevelUpSkill();
        if (currentLevel == 2) {
            isFirstMeteoriteActive = true;
        } else if (currentLevel == 3) {
            shouldCauseSlow = true;
        } else if (currentLevel == 4) {
            skillDuration += 2;
        } else if (currentLevel == 5) {
            isSecondMeteoriteActive = true;
            // MoonStatue uses this as the time for one revolution, so with 2 the outer meteorite
            // circles once every 2 seconds and the inner one, at half that, once every second.
            meteoriteRotationSpeed = 2;
        }
    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Uses are filled from numberOfUses on the first cast only.
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }
        MoonStatue moonStatue = Instantiate(statuePrefab, position, Quaternion.identity).GetComponent<MoonStatue>();
        Sculptor sculptor = StageManager.instance.player.GetComponent<Sculptor>();
        moonStatue.DefineParameters(this, skillDamage, skillKnockback,_critChance, sculptsNeededToComplete, suctionPower, isFirstMeteoriteActive, skillDuration, isSecondMeteoriteActive, shouldCauseSlow, meteoriteRotationSpeed, skillRange);
        currentNumberOfUses--;
        amountOfStatuesSummoned++;
        UpdateNumberOfUses(false);
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = 0;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0, skillSlotIndex);
            isInCooldown = true;
        }
        
    }
    /// <summary>
    /// This is left empty so that no timer clears the cooldown; only a returning statue does.
    /// </summary>
    public override void ProcessSkillCooldown()
    {
        
    }
    public void DecreaseAmountOfSummonedStatues()
    {
        amountOfStatuesSummoned--;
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
        skillRange += 1;
    }
}
