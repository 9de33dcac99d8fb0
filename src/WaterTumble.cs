/*
 * Applies the base clothing skill, then gives the farmer the water tumble size multiplier for this
 * level. Levels beyond 1 to 3 make no change.
 */
using UnityEngine;

public class WaterTumble : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        // A non-Farmer character casts to null here.
        Farmer farmer = character as Farmer;
        if (currentLevel == 1)
        {
            farmer.SetWaterTumbleSizeMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            farmer.SetWaterTumbleSizeMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            farmer.SetWaterTumbleSizeMultiplier(level3Increase);
        }
    }
}
