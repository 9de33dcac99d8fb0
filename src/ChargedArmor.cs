/*
 * Clothing skill that hands the Seamstress the multiplier for its current level, and any positive
 * value there makes a successful block summon a lightning bolt.
 */
using UnityEngine;

public class ChargedArmor : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        // Needs a Seamstress, since the cast gives null for any other character; levels outside 1
        // to 3 set nothing.
        Seamstress seamstress = character as Seamstress;
        if (currentLevel == 1)
        {
            seamstress.SetChargedArmorDamageMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            seamstress.SetChargedArmorDamageMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            seamstress.SetChargedArmorDamageMultiplier(level3Increase);
        }
    }
}
