/*
 * Sets the Lumberjack's swirling log rotation amount to the configured value for skill levels 1 to
 * 3, after the base effect runs.
 */
using UnityEngine;

public class TagTeam : ClothingSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Lumberjack lumberjack = character as Lumberjack;

        // Each level passes its own field alone, and any level outside 1 to 3 changes nothing.
        if (currentLevel == 1)
        {
            lumberjack.SetSwirlingLogRotationAmount(level1Increase);
        }
        else if (currentLevel == 2)
        {
            lumberjack.SetSwirlingLogRotationAmount(level2Increase);
        }
        else if (currentLevel == 3)
        {
            lumberjack.SetSwirlingLogRotationAmount(level3Increase);
        }
    }
}
