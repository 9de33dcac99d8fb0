/// <summary>
/// Collectable kinds, valued from zero in order; the default value is Exp.
/// </summary>
public enum CollectableType
{
    Exp,
    Gold,
    Healing,
    Material,
    FieldMaterial,
    Other
}
