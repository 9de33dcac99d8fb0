/// <summary>
/// Stage kinds valued zero to three; Normal is the default value.
/// </summary>
public enum StageType
{
    Normal,
    Chest,
    Boss,
    Mimic
}
