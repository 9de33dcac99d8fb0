/// <summary>
/// Reagents, where None is zero, so an unset reagent reads None.
/// </summary>
public enum Reagent
{
    None,
    Sulfur,
    Cinnabar,
    Mercury
}
