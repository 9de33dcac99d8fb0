/*
 * Shows one inventory material's icon and amount, and hides both when the slot is emptied.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InventoryMaterialSlot : MonoBehaviour
{
    public Image materialImage;
    public TextMeshProUGUI materialAmountText;

    public MaterialInfo materialInfo;

    /// <summary>
    /// Re-enables the image and text that RemoveMaterial disabled, so one slot can be reused for
    /// another material.
    /// </summary>
    public void SetMaterial(MaterialInfo material, int amount)
    {
        materialInfo = material;
        materialImage.enabled = true;
        materialAmountText.enabled = true;

        materialImage.sprite = materialInfo.materialUIImage;
        materialAmountText.text = amount.ToString();
    }

    public void UpdateAmount(int amount)
    {
        materialAmountText.text = amount.ToString();
    }

    public void RemoveMaterial()
    {
        materialImage.enabled = false;
        materialAmountText.enabled = false;

        materialInfo = null;
    }
}
