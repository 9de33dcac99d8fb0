using UnityEngine;

/// <summary>
/// The Bear Frenzy elixir's stat buff, active while the player is at half health or lower. It is a
/// plain StatBuff: BearFrenzy sets effectStrength (0.1 rising to 0.2) and applies it again on level
/// up, and StatBuff's refresh swaps in the stronger value.
/// </summary>
[CreateAssetMenu(fileName = "BearFrenzyBuff", menuName = "Player/StatusEffect/BearFrenzyBuff")]
public class BearFrenzyBuff : StatBuff
{
    /// <summary>
    /// The re-apply on level up finds the active buff by its effectName. The asset's value replaces
    /// this default.
    /// </summary>
    public BearFrenzyBuff()
    {
        effectName = "BearFrenzy";
    }
}
