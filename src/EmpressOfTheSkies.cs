/*
 * A statue-summoning skill with no timed cooldown. Each cast spends one use and spawns a
 * BirdStatue, and DecreaseAmountOfSummonedStatues hands the use back when that statue is done.
 * Level-ups raise the number of attacks per statue from 3 to 4 and then 7, turn on the feather fan
 * and set a max-level flag. These values are copied into each statue when it is created.
 */
using UnityEngine;

public class EmpressOfTheSkies : CharacterSkill
{
    public GameObject statuePrefab;
    public int amountOfStatuesSummoned, sculptsNeededToComplete = 3, amountOfAttacks = 3;
    public float skillRange, delayBetweenAttacks = 1f;

    bool isFirstUse = true;

    bool isMaxLevel, isFeatherFanActivated;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            amountOfAttacks = 4;
        }
        else if(currentLevel == 3)
        {
            isFeatherFanActivated = true;
        }
        else if(currentLevel == 4)
        {
            amountOfAttacks = 7;
        }
        else if(currentLevel == 5)
        {
            isMaxLevel = true;
        }
    }

    public override void IncreaseNumberOfUses(int amount)
    {
        // Gaining uses clears the cooldown state and fills the indicator straight away.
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

        Instantiate(statuePrefab, position, Quaternion.identity).GetComponent<BirdStatue>().DefineParameters(this, skillDamage,
            skillKnockback, _critChance, sculptsNeededToComplete, amountOfAttacks, isMaxLevel, isFeatherFanActivated);

        currentNumberOfUses--;
        amountOfStatuesSummoned++;
        UpdateNumberOfUses();


        // At zero uses, the indicator is emptied and the skill is blocked until a summoned statue
        // gives a use back.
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
    /// Gives back one use and re-enables the skill once a summoned statue is finished.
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
