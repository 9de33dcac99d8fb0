/*
 * Merchant shop slot that shows a material's icon and price and swaps its frame sprite to mark
 * selection. RemoveMaterial hides the icon and price, and SetMaterial shows them again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MerchantMaterialSlot : MonoBehaviour
{
    public Image slotImage;
    public Image materialImage;
    public TextMeshProUGUI materialPriceText;

    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;

    public MaterialInfo materialInfo;

    public void SetMaterial(MaterialInfo material, int price)
    {
        materialInfo = material;
        materialImage.enabled = true;
        materialPriceText.enabled = true;

        materialImage.sprite = materialInfo.materialUIImage;
        materialPriceText.text = price.ToString();
    }

    /// <summary>
    /// Overwrites the shown price text with the value passed in.
    /// </summary>
    public void UpdateAmount(int amount)
    {
        materialPriceText.text = amount.ToString();
    }

    public void RemoveMaterial()
    {
        materialImage.enabled = false;
        materialPriceText.enabled = false;

        materialInfo = null;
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
