using UnityEngine;

[CreateAssetMenu(menuName = "Player/Skill/BearClaw", fileName = "BearClaw")]
public class BearClaw : CharacterSkill
{
    public GameObject statuePrefab;
    public int sculptsNeededToComplete = 3;
    public int amountOfAttacks = 2;
    /// <summary>
    /// The first use fills the charges from numberOfUses, because the count is not set up before
    /// then.
    /// </summary>
    bool isFirstUse = true;
    public int amountOfStatuesSummoned;
    public float delayBetweenAttacks = 0.5f;
    public float skillDuration;
    public float skillRange;
    public float skillSizeMultiplier = 1;

    bool isMaxLevel;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        
        // Levels are cumulative one-offs. Each level sets a single bonus and leaves the earlier
        // ones intact.
        if (currentLevel == 2)
        {
            // Put here the bonuses
            amountOfAttacks = 5;
        }
        else if (currentLevel == 3)
        {
            // Put here the bonuses
            skillRange = 2;
        }
        else if (currentLevel == 4)
        {
            // Put here the bonuses
            skillSizeMultiplier = 2f;
        }
        else if (currentLevel == 5)
        {
            // Put here the bonuses
            isMaxLevel = true;
        }
    }

    /// <summary>
    /// Gaining charges always clears the cooldown flag and refills the indicator.
    /// </summary>
    public override void IncreaseNumberOfUses(int amount)
    {
        base.IncreaseNumberOfUses(amount);

        // Looks weird but it's due to how we designed BearClaw. If the player has zero charges, it isn't a "COOLDOWN" in the strictest sense.
        isInCooldown = false; 
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1, skillSlotIndex);        
        UpdateNumberOfUses();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }
        GameObject statue = Instantiate(statuePrefab, position, Quaternion.identity);
        statue.GetComponent<BearStatue>().DefineParameters(this, skillDamage, skillKnockback, _critChance, sculptsNeededToComplete, amountOfAttacks, isMaxLevel, skillDuration, skillSizeMultiplier, skillRange, skillID);
        currentNumberOfUses--;
        amountOfStatuesSummoned++;

        UpdateNumberOfUses();

        // When charges run out, the skill is marked in cooldown. Only a vanishing statue or gained
        // uses clear it, since ProcessSkillCooldown does nothing.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = 0;

            // Skill has reached its cap
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0, skillSlotIndex);
            isInCooldown = true;
        }
    }

    public override void ProcessSkillCooldown()
    {
    }


    /// <summary>
    /// Called by a statue when it vanishes. It returns one charge with no cap at numberOfUses.
    /// </summary>
    public void DecreaseAmountOfSummonedStatues()
    {
        amountOfStatuesSummoned--;
        currentNumberOfUses++;

        // Looks weird but it's due to how we designed BearClaw. If the player has zero charges, it isn't a "COOLDOWN" in the strictest sense.
        isInCooldown = false;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1, skillSlotIndex);
        UpdateNumberOfUses();
    }
}
