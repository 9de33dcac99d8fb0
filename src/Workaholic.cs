/// <summary>
/// A clothing skill that, after the base effect, calls LearnWorkaholic on the Blacksmith character
/// only at level 1. Other levels add nothing beyond the base effect.
/// </summary>
public class Workaholic : ClothingSkill
{
    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        Blacksmith blacksmith = character as Blacksmith;
        if (currentLevel == 1)
        {
            blacksmith.LearnWorkaholic();
        }
    }
}
