/*
 * Clothing skill that passes the Seamstress the yarn popper multiplier for its current level, 1 to
 * 3, which the Seamstress forwards to its dash collider.
 */
using UnityEngine;

public class YarnPopper : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        // Requires a Seamstress, since the cast gives null for any other character; levels outside
        // 1 to 3 set nothing.
        Seamstress seamstress = character as Seamstress;
        if (currentLevel == 1)
        {
            seamstress.SetYarnPopperDamageMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            seamstress.SetYarnPopperDamageMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            seamstress.SetYarnPopperDamageMultiplier(level3Increase);
        }
    }
}
