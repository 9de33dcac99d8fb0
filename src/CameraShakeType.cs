/// <summary>
/// Camera shake kinds; a default-initialized field holds SuperStrong, not None.
/// </summary>
public enum CameraShakeType
{
    SuperStrong,
    Strong,
    Medium,
    Weak,
    FootStep,
    None
}
