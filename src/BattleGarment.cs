/*
 * A weaving clothing skill that first runs the base skill logic and then lengthens the character's
 * dash invulnerability by the amount configured for its current level.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BattleGarment", menuName = "WeavingSystem/BattleGarment")]
public class BattleGarment : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {

        base.ApplySkillEffect(character, _characterStats);

        // Only levels 1 to 5 have an amount, so any other level adds nothing beyond the base
        // effect; level 3, for example, passes just level3Increase.
        if (currentLevel == 1)
        {
            character.IncreaseDashInvulnerabilityTime(level1Increase);
        }
        else if (currentLevel == 2)
        {
            character.IncreaseDashInvulnerabilityTime(level2Increase);
        }
        else if (currentLevel == 3)
        {
            character.IncreaseDashInvulnerabilityTime(level3Increase);
        }
        else if (currentLevel == 4)
        {
            character.IncreaseDashInvulnerabilityTime(level4Increase);
        }
        else if (currentLevel == 5)
        {
            character.IncreaseDashInvulnerabilityTime(level5Increase);
        }

    }
}
