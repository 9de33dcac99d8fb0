/// <summary>
/// Mail kinds valued zero through two, with News as the default.
/// </summary>
public enum MailType
{
    News,
    Letter,
    Secret
}
