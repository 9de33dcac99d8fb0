/// <summary>
/// Stage states valued zero through five; Locked is the default.
/// </summary>
public enum StageState
{
    Locked,
    Secret,
    Hinted,
    Revealed,
    Completed,
    ExitsMissing
}
