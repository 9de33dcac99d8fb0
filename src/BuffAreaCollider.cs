using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies both buff lists when the player enters; on exit only the inside-area list is removed
/// again.
/// </summary>
public class BuffAreaCollider : MonoBehaviour
{
    // List of buffs which will activate when player touches any buff area
    public List<StatusEffect> buffEffects = new List<StatusEffect>();
    // List of buffs which will activate only when player is inside the buff area
    public List<StatusEffect> onlyInsideAreaBuffEffects = new List<StatusEffect>();
    // Toggle if the buff area will disappear when activate on the player
    public bool disappearWhenPlayerBuffed;
    public GameObject areaObject;

    /// <summary> Assign a status effect to use on player </summary>
    /// <param name="effect"> Status effect to apply </param>
    /// <param name="isOnlyActiveInsideArea"> Is the effect only active inside the area or activate instantly when inside the area </param>
    public void SetStatusEffect(StatusEffect effect, bool isOnlyActiveInsideArea)
    {
        // Flag to check if the item is already in list
        bool isEffectNameInList = false;

        // Each list is deduplicated by effectName, so adding a name already present does nothing.
        // The same name can still appear in both lists.
        if (isOnlyActiveInsideArea)
        {
            foreach (StatusEffect item in onlyInsideAreaBuffEffects)
            {
                if (item.effectName == effect.effectName)
                {
                    isEffectNameInList = true;
                    break;
                }
            }

            if (!isEffectNameInList)
            {
                onlyInsideAreaBuffEffects.Add(effect);
                return;
            }
        }
        else 
        {
            foreach (StatusEffect item in buffEffects)
            {
                if (item.effectName == effect.effectName)
                {
                    isEffectNameInList = true;
                    break;
                }
            }

            if (!isEffectNameInList)
            {
                buffEffects.Add(effect);
            }
        }
    }

    /// <summary> Check when the player is touching the area </summary>
    /// <param name="collision"> Collider element </param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Character player = collision.GetComponent<Character>();
            
            for (int i = 0; i < buffEffects.Count; i++)
            {
                player.ApplyStatusEffect(buffEffects[i]);
            }

            // Inside-area effects are also applied on entry; OnTriggerExit2D removes them.
            for (int i = 0; i < onlyInsideAreaBuffEffects.Count; i++)
            {
                player.ApplyStatusEffect(onlyInsideAreaBuffEffects[i]);
            }

            // This runs after the effects are applied, so the entering player is always buffed
            // before the area is destroyed.
            if (disappearWhenPlayerBuffed)
            {
                Destroy(areaObject);
            }
        }
    }

    /// <summary> Check when the player is not touching the area anymore </summary>
    /// <param name="collision"> Collider element </param>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Character player = collision.GetComponent<Character>();
            
            // Effects in buffEffects stay on the player after exit; only these are removed.
            for (int i = 0; i < onlyInsideAreaBuffEffects.Count; i++)
            {
                player.RemoveStatusEffect(onlyInsideAreaBuffEffects[i]);
            }
        }
    }
}
