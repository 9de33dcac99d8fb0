/*
 * A clothing skill that first runs the base skill logic and then raises the character's block
 * chance by the value set for its current level.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnduringFabric", menuName = "WeavingSystem/EnduringFabric")]
public class EnduringFabric : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {

        base.ApplySkillEffect(character, _characterStats);

        // Levels other than 1 to 3 add no block chance beyond the base effect.
        if (currentLevel == 1)
        {
            character.IncreaseStatus(StatName.BlockChance, level1Increase, false);
        }
        else if (currentLevel == 2)
        {
            character.IncreaseStatus(StatName.BlockChance, level2Increase, false);
        }
        else if (currentLevel == 3)
        {
            character.IncreaseStatus(StatName.BlockChance, level3Increase, false);
        }
    }
}
