/*
 * A statue-summoning skill where uses stand in for a cooldown. Each cast spends one use and spawns
 * a DragonStatue. When that statue finishes vanishing, it calls DecreaseAmountOfSummonedStatues,
 * which gives the use back. So the number of live statues is limited by numberOfUses. Level-ups
 * raise the head count to 2 and then 4, double the duration and set a max-level flag.
 */
using UnityEngine;

public class DragonMaw : CharacterSkill
{
    public GameObject statuePrefab;
    public int amountOfStatuesSummoned, sculptsNeededToComplete = 3;
    public float skillDuration;

    int amountOfDragonHeads = 1;

    bool isFirstUse = true;

    bool isMaxLevel;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            amountOfDragonHeads = 2;
        }
        else if(currentLevel == 3)
        {
            skillDuration *= 2;
        }
        else if(currentLevel == 4)
        {
            amountOfDragonHeads = 4;
        }
        else if(currentLevel == 5)
        {
            isMaxLevel = true;
        }
    }

    public override void IncreaseNumberOfUses(int amount)
    {
        // Gaining uses clears the cooldown state and fills the skill indicator, so the skill can
        // be cast again at once.
        base.IncreaseNumberOfUses(amount);

        isInCooldown = false;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1f, skillSlotIndex);
        UpdateNumberOfUses();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }

        Instantiate(statuePrefab, position, Quaternion.identity).GetComponent<DragonStatue>().DefineParameters(this, 
            skillDamage, skillKnockback, _critChance, sculptsNeededToComplete, amountOfDragonHeads, isMaxLevel, skillDuration);

        currentNumberOfUses--;
        amountOfStatuesSummoned++;
        UpdateNumberOfUses();


        // Example: with 2 uses, the second cast leaves 0, empties the indicator and marks the
        // skill as in cooldown until a statue vanishes.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = 0;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 0f, skillSlotIndex);
            isInCooldown = true;
        }
    }

    public override void ProcessSkillCooldown()
    {
        //Nothing happens here because there's no skill cooldown. 
        //Numberofuses is what manages how many statues the player can summon
    }

    /// <summary>
    /// Called by each DragonStatue as it finishes vanishing. It gives back one use and re-enables
    /// the skill.
    /// </summary>
    public void DecreaseAmountOfSummonedStatues()
    {
        amountOfStatuesSummoned--;
        currentNumberOfUses++;
        isInCooldown = false;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.Skill, 1f, skillSlotIndex);
        UpdateNumberOfUses();
    }

}
