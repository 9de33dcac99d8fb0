using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Refreshes every slot's sprite once at start from the saved known materials.
/// </summary>
public class FieldMaterialsHolder : MonoBehaviour
{
    public List<FieldMaterialSlot> fieldMaterialSlots = new List<FieldMaterialSlot>();

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0;i< fieldMaterialSlots.Count;i++)
        {
            fieldMaterialSlots[i].CheckMaterialCollection();
        }
    }
}
