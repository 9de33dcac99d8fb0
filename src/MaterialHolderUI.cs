/*
 * Fills a row of preset image slots with the icons of an area's materials and hides the slots that
 * are not used. The layout is then rebuilt at once so that the row sizes itself to the visible
 * icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaterialHolderUI : MonoBehaviour
{
    public List<Image> materialImages = new List<Image>();
    public RectTransform materialHolderTransform;

    public void SetMaterials(List<MaterialInfo> materials)
    {
        this.gameObject.SetActive(true);

        int index = 0;

        // Materials fill the slots in list order, starting at the first slot.
        foreach(MaterialInfo material in materials)
        {
            materialImages[index].gameObject.SetActive(true);
            materialImages[index].sprite = material.materialUIImage;

            index++;
        }

        // Slots left over from a previous area with more materials are turned off.
        for(int i = index; i < materialImages.Count; i++)
        {
            materialImages[i].gameObject.SetActive(false);
        }

        // Forces the layout to recalculate within the same frame, so the holder matches the new
        // icon count immediately.
        LayoutRebuilder.ForceRebuildLayoutImmediate(materialHolderTransform);
    }

    public void HideMaterialHolder()
    {
        this.gameObject.SetActive(false);
    }
}
