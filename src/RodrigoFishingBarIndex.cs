/// <summary>
/// Indices into the four-slot outcome chance list (fail, good, great, perfect); serialized chance
/// lists keep the index, so the values are fixed.
/// </summary>
public enum RodrigoFishingBarIndex
{
    Terrible = 0,
    Bad = 1,
    Great = 2,
    Perfect = 3
}
