/*
 * At level 1 makes the Seamstress plant a needle whenever a hit leaves it alive; other levels set
 * nothing.
 */
using UnityEngine;

public class EmergencySewingKit : ClothingSkill
{
    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        Seamstress seamstress = character as Seamstress;
        if (currentLevel == 1)
        {
            seamstress.LearnEmergencySewingKit();
        }
    }
}
