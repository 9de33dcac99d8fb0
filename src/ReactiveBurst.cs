/*
 * Sets the Lumberjack's reactive burst level to the configured value for skill levels 1 to 3,
 * after the base effect runs.
 */
using UnityEngine;

public class ReactiveBurst : ClothingSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Lumberjack lumberjack = character as Lumberjack;

        // Only the current level's value is passed, and any other level makes no call.
        if (currentLevel == 1)
        {
            lumberjack.SetReactiveBurstLevel(level1Increase);
        }
        else if (currentLevel == 2)
        {
            lumberjack.SetReactiveBurstLevel(level2Increase);
        }
        else if (currentLevel == 3)
        {
            lumberjack.SetReactiveBurstLevel(level3Increase);
        }
    }
}
