/// <summary>
/// Fish size grades, valued zero through three in declaration order.
/// </summary>
public enum FishSize
{
    Thrash,
    Regular,
    Big,
    Giant
}
