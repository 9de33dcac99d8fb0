/// <summary>
/// Material kinds; Material is zero, then Recipe and Design follow.
/// </summary>
public enum MaterialType
{
    Material,
    Recipe,
    Design
}
