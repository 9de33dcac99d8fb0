/// <summary>
/// Two ship merchant kinds; FloatingRestaurant is zero and thus the default.
/// </summary>
public enum ShipMerchantType
{
    FloatingRestaurant,
    FishTrader
}
