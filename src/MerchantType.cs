/// <summary>
/// Merchant kinds valued zero to two; Merchant is the default value.
/// </summary>
public enum MerchantType
{
    Merchant,
    Trader,
    Dealer
}
