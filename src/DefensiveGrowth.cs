/*
 * After the base skill applies, passes the farmer the growth amount for the current level. Levels
 * outside 1 to 3 pass nothing.
 */
using UnityEngine;

public class DefensiveGrowth : ClothingSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;
    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        // The cast yields null if the character is not a Farmer.
        Farmer farmer = character as Farmer;
        if (currentLevel == 1)
        {
            farmer.SetDefensiveGrowthAmount(level1Increase);
        }
        else if (currentLevel == 2)
        {
            farmer.SetDefensiveGrowthAmount(level2Increase);
        }
        else if (currentLevel == 3)
        {
            farmer.SetDefensiveGrowthAmount(level3Increase);
        }
    }
}
