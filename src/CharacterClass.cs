/// <summary>
/// Character classes as an enum; members take integer values zero through fifteen in declaration
/// order.
/// </summary>
public enum CharacterClass
{
    Chef,
    Sculptor,
    Seamstress,
    Fisherman,
    ChefGod,
    SculptorGod,
    SeamstressGoddess,
    Lumberjack,
    LumberjackGod,
    Farmer,
    FarmerGoddess,
    FishermanGod,
    Blacksmith,
    BlacksmithGod,
    Alchemist,
    AlchemistGoddess
}
