/*
 * Defines four clothing skills for the weaving system, each creatable as an asset from the
 * WeavingSystem create menu. When applied, each one picks the value for its current level, 1 to 3,
 * and passes it to one Alchemist setter. Any other level sets nothing. The character must be an
 * Alchemist, because the result of the cast is used without a null check.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EmergencyVial", menuName = "WeavingSystem/EmergencyVial")]
public class EmergencyVial : ClothingSkill
{
    /// <summary>
    /// Values are set per asset in the editor, one per weaving level.
    /// </summary>
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Alchemist alchemist = character as Alchemist;

        // Calls the base effect first, then sets the emergency vial damage value.
        if (currentLevel == 1)
        {
            alchemist.SetEmergencyVialDamage(level1Increase);
        }
        else if (currentLevel == 2)
        {
            alchemist.SetEmergencyVialDamage(level2Increase);
        }
        else if (currentLevel == 3)
        {
            alchemist.SetEmergencyVialDamage(level3Increase);
        }
    }
}

[CreateAssetMenu(fileName = "ReagentCollection", menuName = "WeavingSystem/ReagentCollection")]
public class ReagentCollection : ClothingSkill
{
    /// <summary>
    /// Whole numbers, unlike the other three skills, because they are passed as a reagent
    /// collection amount.
    /// </summary>
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Alchemist alchemist = character as Alchemist;

        if (currentLevel == 1)
        {
            alchemist.SetReagentCollectionAmount(level1Increase);
        }
        else if (currentLevel == 2)
        {
            alchemist.SetReagentCollectionAmount(level2Increase);
        }
        else if (currentLevel == 3)
        {
            alchemist.SetReagentCollectionAmount(level3Increase);
        }
    }
}

[CreateAssetMenu(fileName = "VengefulStrike", menuName = "WeavingSystem/VengefulStrike")]
public class VengefulStrike : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Alchemist alchemist = character as Alchemist;

        // Sets the bonus that BotanicMarvel reads from Alchemist when Vengeful Strike is active.
        if (currentLevel == 1)
        {
            alchemist.SetVengefulStrikeBonus(level1Increase);
        }
        else if (currentLevel == 2)
        {
            alchemist.SetVengefulStrikeBonus(level2Increase);
        }
        else if (currentLevel == 3)
        {
            alchemist.SetVengefulStrikeBonus(level3Increase);
        }
    }
}

[CreateAssetMenu(fileName = "VindictiveAdvance", menuName = "WeavingSystem/VindictiveAdvance")]
public class VindictiveAdvance : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Alchemist alchemist = character as Alchemist;

        // Sets the Vindictive Advance damage on the Alchemist for the current level.
        if (currentLevel == 1)
        {
            alchemist.SetVindictiveAdvanceDamage(level1Increase);
        }
        else if (currentLevel == 2)
        {
            alchemist.SetVindictiveAdvanceDamage(level2Increase);
        }
        else if (currentLevel == 3)
        {
            alchemist.SetVindictiveAdvanceDamage(level3Increase);
        }
    }
}
