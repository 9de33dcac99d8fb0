/// <summary>
/// Lists building kinds; an unset field of this enum reads as Restaurant.
/// </summary>
public enum BuildingNames
{
    Restaurant,
    TownHall,
    TailorShop,
    SculptorsGallery,
    FishermansHut,
    TownSquare,
    Forge,
    LumberjackCabin,
    Bank,
    Farm,
    Pier,
    Laboratory
}
