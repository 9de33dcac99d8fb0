// Stand-in for Unity's Localization package (not the real package): the UnityEngine.Localization.Tables namespace,
// which scripts import but use nothing from; no string tables ship.
namespace UnityEngine.Localization.Tables
{
    public class StringTable
    {
    }
}
