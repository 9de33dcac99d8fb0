/// <summary>
/// Path visibility states; Hidden is zero and thus the default value.
/// </summary>
public enum PathStatus
{
    Hidden,
    Revealed,
    Secret
}
