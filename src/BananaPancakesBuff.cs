using UnityEngine;

/// <summary>
/// The Banana Pancakes food buff: a plain StatBuff whose stat, strength and duration come from the
/// asset.
/// </summary>
[CreateAssetMenu(fileName = "BananaPancakesBuff", menuName = "Player/StatusEffect/BananaPancakesBuff")]
public class BananaPancakesBuff : StatBuff
{
    /// <summary>
    /// Applying it again finds the active buff by its effectName and refreshes it. The asset's value
    /// replaces this default.
    /// </summary>
    public BananaPancakesBuff()
    {
        effectName = "BananaPancakes";
    }
}
