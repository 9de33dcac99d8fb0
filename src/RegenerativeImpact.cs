/// <summary>
/// A clothing skill that, after the base effect, sets the Blacksmith's regenerative impact
/// durability regeneration to the integer for its current level, from 1 to 3. At any other level it
/// sets nothing. It expects the character to be a Blacksmith, since it is cast with as and used
/// directly.
/// </summary>
public class RegenerativeImpact : ClothingSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        Blacksmith blacksmith = character as Blacksmith;
        if (currentLevel == 1)
        {
            blacksmith.SetRegenerativeImpactDurabilityRegen(level1Increase);
        }
        else if (currentLevel == 2)
        {
            blacksmith.SetRegenerativeImpactDurabilityRegen(level2Increase);
        }
        else if (currentLevel == 3)
        {
            blacksmith.SetRegenerativeImpactDurabilityRegen(level3Increase);
        }
    }
}
