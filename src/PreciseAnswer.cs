/// <summary>
/// A clothing skill that, after the base effect, sets the Blacksmith's precise answer buff strength
/// to the value for its current level, from 1 to 3. At any other level it sets nothing. It expects
/// the character to be a Blacksmith, since it is cast with as and used directly.
/// </summary>
public class PreciseAnswer : ClothingSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;

    public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
    {
        base.ApplySkillEffect(character, _characterStats);
        Blacksmith blacksmith = character as Blacksmith;
        if (currentLevel == 1)
        {
            blacksmith.SetPreciseAnswerBuffStrength(level1Increase);
        }
        else if (currentLevel == 2)
        {
            blacksmith.SetPreciseAnswerBuffStrength(level2Increase);
        }
        else if (currentLevel == 3)
        {
            blacksmith.SetPreciseAnswerBuffStrength(level3Increase);
        }
    }
}
