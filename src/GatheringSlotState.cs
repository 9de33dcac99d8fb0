/// <summary>
/// Gathering slot states; Empty is zero, so an unset field reads Empty.
/// </summary>
public enum GatheringSlotState
{
    Empty,
    Idle,
    Gathering,
    Full
}
