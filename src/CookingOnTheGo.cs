/*
 * Clothing skill that sets how many turns the Chef's dash knife makes, picking level1Increase,
 * level2Increase or level3Increase by current level. A value of 0 means no knife.
 */
using UnityEngine;

public class CookingOnTheGo : ClothingSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);

        Chef chef = character as Chef;

        if (currentLevel == 1)
        {
            chef.SetCookingOnTheGoRotations(level1Increase);
            return;
        }
        if (currentLevel == 2)
        {
            chef.SetCookingOnTheGoRotations(level2Increase);
            return;
        }
        if (currentLevel == 3)
        {
            chef.SetCookingOnTheGoRotations(level3Increase);
            return;
        }
    }
}
