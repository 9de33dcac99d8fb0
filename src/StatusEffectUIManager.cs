/*
 * Spawns status effect icons under this object and removes them by effect name.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusEffectUIManager : MonoBehaviour
{
    public List<StatusEffectUI> statusEffectUIs = new List<StatusEffectUI>();

    public void AddStatusEffectUI(GameObject statusEffectUIPrefab)
    {
        statusEffectUIs.Add(Instantiate(statusEffectUIPrefab, transform).GetComponent<StatusEffectUI>());
    }

    public void RemoveStatusEffectUI(string statusEffectName)
    {
        // Scans from the end and stops at the first match, so of two icons with the same name only
        // the newest is destroyed.
        for (int i = statusEffectUIs.Count - 1; i >= 0; i--)
        {
            if (statusEffectUIs[i].effectName == statusEffectName)
            {
                Destroy(statusEffectUIs[i].gameObject);
                statusEffectUIs.RemoveAt(i);
                break;
            }
        }
    }
}
