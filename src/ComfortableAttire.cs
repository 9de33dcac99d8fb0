/*
 * A clothing skill that first runs the base skill logic and then raises the character's dash speed
 * by the value configured for its current level. Levels other than 1, 2 or 3 add nothing beyond
 * the base effect.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ComfortableAttire", menuName = "WeavingSystem/ComfortableAttire")]
public class ComfortableAttire : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {

        base.ApplySkillEffect(character, _characterStats);

        if (currentLevel == 1)
        {
            character.IncreaseDashSpeed(level1Increase);
        }
        else if (currentLevel == 2)
        {
            character.IncreaseDashSpeed(level2Increase);
        }
        else if (currentLevel == 3)
        {
            character.IncreaseDashSpeed(level3Increase);
        }
    }
}
