/*
 * Sets the Lumberjack's water sphere amount to the configured value for skill levels 1 to 5, after
 * the base effect runs.
 */
using UnityEngine;

public class RainyDrops : ClothingSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;
    public int level4Increase;
    public int level5Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Lumberjack lumberjack = character as Lumberjack;

        // Each level passes only its own value, not a sum of earlier levels. A level outside 1 to
        // 5 leaves the amount untouched.
        if (currentLevel == 1)
        {
            lumberjack.SetWaterSphereAmount(level1Increase);
        }
        else if (currentLevel == 2)
        {
            lumberjack.SetWaterSphereAmount(level2Increase);
        }
        else if (currentLevel == 3)
        {
            lumberjack.SetWaterSphereAmount(level3Increase);
        }
        else if (currentLevel == 4)
        {
            lumberjack.SetWaterSphereAmount(level4Increase);
        }
        else if (currentLevel == 5)
        {
            lumberjack.SetWaterSphereAmount(level5Increase);
        }
    }
}
