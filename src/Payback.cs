/*
 * Sets the Lumberjack's payback buff strength to the configured value for skill level 1, 2 or 3.
 * At any other level it is left unchanged.
 */
using UnityEngine;

public class Payback : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        // Assumes a Lumberjack; the as cast yields null for any other character.
        Lumberjack lumberjack = character as Lumberjack;

        if (currentLevel == 1)
        {
            lumberjack.SetPaybackBuffStrength(level1Increase);
        }
        else if (currentLevel == 2)
        {
            lumberjack.SetPaybackBuffStrength(level2Increase);
        }
        else if (currentLevel == 3)
        {
            lumberjack.SetPaybackBuffStrength(level3Increase);
        }
    }
}
