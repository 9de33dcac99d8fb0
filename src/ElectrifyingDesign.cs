/*
 * Clothing skill that passes the Seamstress the damage multiplier configured for its current
 * level, 1 to 5, which the Seamstress forwards to its dash collider.
 */
using UnityEngine;

public class ElectrifyingDesign : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        // The cast gives null for any other character class, so this skill needs a Seamstress; a
        // level outside 1 to 5 leaves the previously set multiplier as it was.
        Seamstress seamstress = character as Seamstress;
        if (currentLevel == 1)
        {
            seamstress.SetElectrifyingDesignDamageMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            seamstress.SetElectrifyingDesignDamageMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            seamstress.SetElectrifyingDesignDamageMultiplier(level3Increase);
        }
        else if (currentLevel == 4)
        {
            seamstress.SetElectrifyingDesignDamageMultiplier(level4Increase);
        }
        else if (currentLevel == 5)
        {
            seamstress.SetElectrifyingDesignDamageMultiplier(level5Increase);
        }
    }
}
