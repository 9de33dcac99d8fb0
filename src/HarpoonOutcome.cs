/// <summary>
/// Indices into the four-slot outcome chance list (fail, good, great, perfect); serialized chance
/// lists keep the index, so the values are fixed. Slot 1 is a plain hit and has no name.
/// </summary>
public enum HarpoonOutcome
{
    BOOT = 0,
    GOOD_BAIT = 2,
    PERFECT_BAIT = 3
}
