/// <summary>
/// Stage buff kinds; None is zero, making it the default value.
/// </summary>
public enum StageBuff
{
    None,
    Gold,
    Material,
    Field
}
