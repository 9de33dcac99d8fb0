/// <summary>
/// Three forgeable weapon kinds, valued zero through two in declaration order.
/// </summary>
public enum ForgeableWeaponType
{
    DualAxes,
    Spear,
    Claymore
}
