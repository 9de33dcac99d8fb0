/*
 * A fishing skill that throws a ThrowBaitAttack a fixed range from the character in the aim
 * direction. It passes the bait its damage, the outcome weights, the level-unlocked flags and a
 * reference back to this skill. Every cast starts the cooldown at once. CheckPassionateFishing
 * lets a drawn outcome shift cooldownTimer.
 */
using UnityEngine;

public class IrresistibleLure : RandomOutcomesSkill
{
    public float range = 2f;

    public GameObject skillPrefab;

    /// <summary>
    /// Set at levels 3 and 5 and only forwarded to ThrowBaitAttack; their effect is decided there.
    /// </summary>
    private bool shouldIncreaseGreatOutcomeChances;
    private bool shouldIncreasePerfectOutcomeChances;
    private bool shouldDoOneMoreCycle;

    /// <summary>
    /// Cached in InitializeSkill; the cast and CheckPassionateFishing dereference it.
    /// </summary>
    private Fisherman fisherman;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        fisherman = StageManager.instance.player as Fisherman;
    }
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Level 2 moves 0.05 from Terrible to Great. Level 4 repeats that and also adds 0.05
            // to Perfect, so the sum grows by 0.05 there.
            outcomeChances[(int)RodrigoFishingBarIndex.Terrible] -= 0.05f;
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += 0.05f;

        }
        else if (currentLevel == 3)
        {                
            shouldIncreaseGreatOutcomeChances = true;
        }
        else if (currentLevel == 4)
        {
            outcomeChances[(int)RodrigoFishingBarIndex.Terrible] -= 0.05f;
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += 0.05f;
            outcomeChances[(int)RodrigoFishingBarIndex.Perfect] += 0.05f;
        }
        else if (currentLevel == 5)
        {
            shouldDoOneMoreCycle = true;
            shouldIncreasePerfectOutcomeChances = true;

        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Converting to degrees and back yields the aim's unit direction. With direction (0,1) and
        // range 2, the bait lands 2 units above the character at z 0.
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

        Vector3 newPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);

        GameObject aoeAttack = Instantiate(skillPrefab, newPosition, Quaternion.identity);

        // Same damage rule as the other fishing skills: 10 with a 0.25 Hoarders Pride buff gives
        // 10 + ceil(2.5) = 13.
        aoeAttack.GetComponent<ThrowBaitAttack>().DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, _critChance, outcomeChances, shouldIncreaseGreatOutcomeChances, shouldIncreasePerfectOutcomeChances, shouldDoOneMoreCycle, this);

        // There are no use charges here: each throw goes straight into cooldown.
        isInCooldown = true;
    }

    /// <summary>
    /// If Passionate Fishing is learned, a Terrible index lowers cooldownTimer by skillCooldown ×
    /// strength, while Great or Perfect raises it by the same amount; other indices change nothing.
    /// </summary>
    public void CheckPassionateFishing(int chosenIndex)
    {
        if (chosenIndex == (int)RodrigoFishingBarIndex.Terrible)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer -= skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }

        }
        else if (chosenIndex == (int)RodrigoFishingBarIndex.Great)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }
        }
        else if (chosenIndex == (int)RodrigoFishingBarIndex.Perfect)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }
        }
    }



}
