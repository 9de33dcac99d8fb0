/// <summary>
/// Indices into the four-slot outcome chance list (fail, good, great, perfect); serialized chance
/// lists keep the index, so the values are fixed.
/// </summary>
public enum FishingNetOutcome
{
    BOOT = 0,
    SCARED_FISH = 1,
    TURTLE = 2,
    SIREN_SONG = 3
}
