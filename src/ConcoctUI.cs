/*
 * Holds the reagent holder slots and hands out that same list through GetReagentHolders.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConcoctUI: MonoBehaviour
{
    public List<ReagentHolder> reagentHolders = new List<ReagentHolder>();

    public List<ReagentHolder> GetReagentHolders()
    {
        return reagentHolders;
    }
}
