/// <summary>
/// Field event kinds; Passive is zero and thus any unset field's value.
/// </summary>
public enum FieldEventType
{
    Passive,
    Healing,
    Aggresive
}
