/// <summary>
/// Elemental augment kinds, where None is zero and so the default.
/// </summary>
public enum ElementalAugmentType
{
    None,
    Fire,
    Wind,
    Water
}
