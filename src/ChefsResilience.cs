/*
 * Clothing skill that sets the Chef's cap for the block-chance buff from its level fields. Levels
 * other than 1 to 3 leave the cap unchanged after the base effect runs.
 */
using UnityEngine;

public class ChefsResilience : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Chef chef = character as Chef;

        if (currentLevel == 1)
        {
            chef.SetChefsResilienceMaxValue(level1Increase);
            return;
        }
        if (currentLevel == 2)
        {
            chef.SetChefsResilienceMaxValue(level2Increase);
            return;
        }
        if (currentLevel == 3)
        {
            chef.SetChefsResilienceMaxValue(level3Increase);
            return;
        }
    }
}
