/// <summary>
/// Gameplay indicator kinds valued zero through three; Dodge is the default value.
/// </summary>
public enum GameplayIndicatorType
{
    Dodge,
    BasicAttack,
    SpecialAttack,
    Skill
}
