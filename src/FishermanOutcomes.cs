/// <summary>
/// Indices into the four-slot outcome chance list (fail, good, great, perfect); serialized chance
/// lists keep the index, so the values are fixed.
/// </summary>
public enum FishermanOutcomes
{
    Junk = 0,
    Good = 1,
    Great = 2,
    Treasure = 3
}
