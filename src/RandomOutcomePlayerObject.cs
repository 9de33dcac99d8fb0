using System.Collections.Generic;
using UnityEngine;

public class RandomOutcomePlayerObject : MonoBehaviour
{
    // Indices into outcomeChances (fail, good, great, perfect); slot 1 has no name.
    public enum Outcome { Bad = 0, Good = 2, Great = 3 }

    /// <summary>
    /// Each object holds its own copy of the chances, so changes do not reach the skill's list.
    /// </summary>
    protected List<float> outcomeChances = new List<float>(); 

    public void AffectOutcomeChance(int index, float chance)
    {
        // Ignored until DefineParameters fills the list. Otherwise the index must be in range.
        if (outcomeChances.Count == 0) return;

        outcomeChances[index] += chance;
    }


}
