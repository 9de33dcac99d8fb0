/*
 * Clothing skill that sets the Sculptor's sculpting maneuver statue amount to the whole-number
 * inspector value for the current level, from 1 to 3.
 */
using UnityEngine;

public class SculptingManeuver : ClothingSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        // Expects the character to be a Sculptor; a level outside 1 to 3 sets nothing.
        Sculptor sculptor = character as Sculptor;
        if (currentLevel == 1)
        {
            sculptor.SetSculptingManeuverStatueAmount(level1Increase);
        }
        else if (currentLevel == 2)
        {
            sculptor.SetSculptingManeuverStatueAmount(level2Increase);
        }
        else if (currentLevel == 3)
        {
            sculptor.SetSculptingManeuverStatueAmount(level3Increase);
        }
    }
}
