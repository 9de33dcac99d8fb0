/// <summary>
/// Indices into the four-slot outcome chance list (fail, good, great, perfect); serialized chance
/// lists keep the index, so the values are fixed.
/// </summary>
public enum FishingRodOutcome
{
    TRASH = 0,
    GOOD_FISH = 1,
    GREAT_FISH = 2,
    PERFECT_FISH = 3
}
