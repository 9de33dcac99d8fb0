/*
 * The skill that throws fishing cages. Each use spawns a CageFishingCage at the given position
 * with the current damage, outcome chances and upgrade flags, and uses run down until the cooldown
 * starts. LevelUpSkill shifts the outcome weights and turns on rolling again, bleeding and double
 * attacks. The cage calls CheckPassionateFishing with each rolled outcome to adjust the cooldown
 * timer.
 */
using UnityEngine;

public class CrustaceanFrustration : RandomOutcomesSkill
{
    public float preparationTime = 3f;

    // CAGE
    public GameObject cagePrefab;

    // UPGRADE RELATED VALUES
    private bool shouldCauseBleeding = false;
    private bool canGetBetterOutcome = false;
    private bool shouldDoDoubleAttack = false;

    // CHARACTER REF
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
            // Shift chance from the poor result to the great result.
            outcomeChances[0] = outcomeChances[0] - 0.05f;
            outcomeChances[2] = outcomeChances[2] + 0.05f;
        } else if (currentLevel == 3)
        {
            // The wooden cage remains intact longer, allowing you to choose the better result.
            canGetBetterOutcome = true;
            IncreaseNumberOfUses(1);

        } else if (currentLevel == 4)
        {
            // The claws can cause bleeding, and better results become more likely.
            shouldCauseBleeding = true;
            // This step removes 0.05 and adds 0.10, so the weights' sum grows; DefineOutcome draws
            // against the actual sum, so only the relative sizes matter.
            outcomeChances[0] = outcomeChances[0] - 0.05f;
            outcomeChances[2] = outcomeChances[2] + 0.05f;
            outcomeChances[3] = outcomeChances[3] + 0.05f;
        } else if (currentLevel == 5)
        {
            // The crab attacks twice at once.
            shouldDoDoubleAttack = true;
            IncreaseNumberOfUses(1);
        }
    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        SpawnCage(position, angle, _critChance);

        currentNumberOfUses -= 1;
        UpdateNumberOfUses(false);
        // When the last use is spent, uses refill to numberOfUses and the cooldown begins.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }

    void SpawnCage(Vector3 position, float angle, float critChance)
    {
        // Damage gets the GetHoardersPrideDamageBuff fraction rounded up: a base of 10 with 0.25
        // gives 10 + ceil(2.5) = 13. The skill passes itself so the cage can report outcomes back.
        Instantiate(cagePrefab, position, Quaternion.identity).GetComponent<CageFishingCage>().DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, critChance, outcomeChances, preparationTime, canGetBetterOutcome, shouldCauseBleeding, shouldDoDoubleAttack, this, skillID);
    }

    /// <summary>
    /// Outcome 0 lowers cooldownTimer, and outcomes 2 and 3 raise it, by skillCooldown times the
    /// passionate fishing strength; for example, 10 × 0.2 = 2. Outcome 1 leaves the timer
    /// unchanged.
    /// </summary>
    public void CheckPassionateFishing(int chosenIndex)
    {
        // PASSIONATE FISHING
        if (chosenIndex == 0)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer -= skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }
        } else if (chosenIndex == 2)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }
        }
        else if(chosenIndex == 3)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }
        }
    }
}
