/// <summary>
/// Reacting skill kinds valued zero through four; Fire is the default.
/// </summary>
public enum ReactingSkillsType
{
    Fire,
    Poison,
    Electric,
    Plant,
    Dark
}
