/*
 * UI slot for one woodcutting gatherer that shows the assigned area's material icons and collected
 * counts, and plays an animation for its state. SetGatheringArea must run before the Gathering
 * state is set, since that state reads the area's animator value. Counts are kept both as label
 * text and in collectedMaterialsAmount.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WoodcuttingSlot : MonoBehaviour
{
    public Image gatheringImage;
    public Image slotImage;
    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;
    public List<Image> collectableMaterialsSprites = new List<Image>();
    public List<TextMeshProUGUI> collectableMaterialsQuantities = new List<TextMeshProUGUI>();
    /// <summary>
    /// Written by index and never resized here, so it must already hold an entry for each material
    /// the area yields.
    /// </summary>
    public List<int> collectedMaterialsAmount = new List<int>();
    public GameObject lockedSprite;
    public GatheringSlotState currentState;
    public Animator animator;
    public GatheringAreaInfo currentGatheringArea;
    public Color slotFullTextColor;
    public Color normalSlotTextColor;

    public bool isLocked;

    public void SetGatheringArea(GatheringAreaInfo gatheringArea)
    {
        currentGatheringArea = gatheringArea;
        gatheringImage.enabled = true;

        // Only as many icons and labels as the area has materials are switched on; the three lists
        // need at least that many entries.
        for (int i = 0; i < gatheringArea.collectableMaterials.Count; i++)
        {
            collectableMaterialsSprites[i].gameObject.SetActive(true);
            collectableMaterialsSprites[i].sprite = gatheringArea.collectableMaterials[i].materialUIImage;
        }

        for (int i = 0; i < gatheringArea.collectableMaterials.Count; i++)
        {
            collectableMaterialsQuantities[i].gameObject.SetActive(true);
            collectableMaterialsQuantities[i].text = "0";
            collectedMaterialsAmount[i] = 0;
        }
    }

    /// <summary>
    /// Copies each count into both the label and collectedMaterialsAmount; entries beyond the given
    /// list keep their old values.
    /// </summary>
    public void SetMaterialQuantities(List<int> collectedMaterialAmounts)
    {
        for (int i = 0; i < collectedMaterialAmounts.Count; i++)
        {
            collectableMaterialsQuantities[i].text = collectedMaterialAmounts[i].ToString();
            collectedMaterialsAmount[i] = collectedMaterialAmounts[i];
        }
    }

    public virtual void SetGatheringSlotState(GatheringSlotState state)
    {
        currentState = state;
        switch (state)
        {
            case GatheringSlotState.Idle:
                for (int i = 0; i < collectableMaterialsQuantities.Count; i++)
                {
                    collectableMaterialsQuantities[i].color = normalSlotTextColor;
                }
                animator.Play("Idle");
                break;
            case GatheringSlotState.Gathering:
                for (int i = 0; i < collectableMaterialsQuantities.Count; i++)
                {
                    collectableMaterialsQuantities[i].color = normalSlotTextColor;
                }
                // The area's animator value is set before the state plays, and the state restarts
                // from the beginning each time.
                animator.SetFloat("gatheringAreaID", currentGatheringArea.gatheringAreaAnimatorID);
                animator.Play("Gathering", 0, 0.0f);
                break;
            // A full slot keeps the idle animation and only tints its counts.
            case GatheringSlotState.Full:
                for (int i = 0; i < collectableMaterialsQuantities.Count; i++)
                {
                    collectableMaterialsQuantities[i].color = slotFullTextColor;
                }
                animator.Play("Idle");
                break;
        }
    }

    /// <summary>
    /// Sets every label and stored count back to zero.
    /// </summary>
    public void ResetMaterialQuantities()
    {
        for (int i = 0; i < collectableMaterialsQuantities.Count; i++)
        {
            collectableMaterialsQuantities[i].text = "0";
            collectedMaterialsAmount[i] = 0;
        }
    }

    public void SelectSlot()
    {
        slotImage.sprite = selectedSlotImage;
    }

    public void RemoveSelection()
    {
        slotImage.sprite = normalSlotImage;
    }

    public void Unlock()
    {
        // Does nothing if the slot is already unlocked.
        if (isLocked == true)
        {
            isLocked = false;
            lockedSprite.SetActive(false);
        }
    }
}
