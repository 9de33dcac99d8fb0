/// <summary>
/// Fish species as an enum; Trash is zero and Salmon is twelve.
/// </summary>
public enum FishType
{
    Trash,
    Carp,
    Catfish,
    LargeMouthBass,
    YellowPerch,
    Arowana,
    Arapaima,
    Mackerel,
    RedSnapper,
    Sturgeon,
    Tilapia,
    Trout,
    Salmon
}
