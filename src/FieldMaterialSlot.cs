/*
 * Shows a field material's sprite if the save marks it known, or the placeholder sprite if not,
 * along with a numeric label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FieldMaterialSlot : MonoBehaviour
{
    public Image materialImage;
    public TextMeshProUGUI materialAmountText;
    public MaterialInfo materialInfo;
    public Sprite unknownSprite;

    public void CheckMaterialCollection()
    {
        if(SaveStateManager.instance.IsMaterialKnown(materialInfo.materialID))
        {
            materialImage.sprite = materialInfo.materialUIImage;
        }
        else
        {
            materialImage.sprite = unknownSprite;
        }
    }

    public void UpdatePercentage(int percentage)
    {
        // The input is multiplied by 100 before display; for example, 3 shows "300" and 0 shows
        // "0".
        materialAmountText.text = (percentage * 100).ToString();
    }
}
