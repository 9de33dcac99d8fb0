/// <summary>
/// Difficulty settings; Normal is the zero value, so it is the default.
/// </summary>
public enum DifficultySetting
{
    Normal,
    Easy,
    Hard,
    Malignous,
    Explorer
}
