/*
 * Shows one material entry: the given sprite and the amount as plain integer text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChestMaterialHolder : MonoBehaviour
{
    public Image materialImage;
    public TextMeshProUGUI materialAmount;

    public void SetMaterial(Sprite materialSprite, int amount)
    {
        materialImage.sprite = materialSprite;
        materialAmount.text = amount.ToString();
    }
}
