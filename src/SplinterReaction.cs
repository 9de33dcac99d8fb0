/*
 * Clothing skill that sets the Sculptor's splinter reaction damage multiplier to the inspector
 * value for the skill's current level, from 1 to 3.
 */
using UnityEngine;

public class SplinterReaction : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        // Expects the character to be a Sculptor; a level outside 1 to 3 leaves the multiplier
        // unchanged.
        Sculptor sculptor = character as Sculptor;
        if (currentLevel == 1)
        {
            sculptor.SetSplinterReactionDamageMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            sculptor.SetSplinterReactionDamageMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            sculptor.SetSplinterReactionDamageMultiplier(level3Increase);
        }
    }
}
