/*
 * UI slot in the area selection list that shows one gathering area's localized name, picture and
 * material icons, and swaps its background sprite to mark selection.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WoodcuttingAreaSlot : MonoBehaviour
{
    public Image slotImage;
    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;
    public TextMeshProUGUI areaName;
    public Image areaImage;
    public List<Image> collectableMaterialSprites = new List<Image>();
    public GatheringAreaInfo gatheringAreaInfo;
    public bool isLocked;

    public virtual void DefineSlotGatheringArea(GatheringAreaInfo areaInfo)
    {
        gatheringAreaInfo = areaInfo;

        areaName.text = areaInfo.localizedGatheringAreaName.GetLocalizedString();
        areaImage.sprite = areaInfo.gatheringAreaSprite;

        // Indexes the area's materials by icon count, so the area needs at least as many materials
        // as there are icons.
        for (int i = 0; i < collectableMaterialSprites.Count; i++)
        {
            collectableMaterialSprites[i].sprite = areaInfo.collectableMaterials[i].materialUIImage;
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
}
