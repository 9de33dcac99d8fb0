/*
 * Tooltip for a material that shows a name and an optional description. UpdateTooltip fills both
 * texts and hides the description object when it is empty. ShowTooltip rebuilds the layout at once
 * so the size fits the new text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MaterialTooltip : MonoBehaviour
{
    public TextMeshProUGUI materialName;
    public TextMeshProUGUI materialDescription;
    public RectTransform tooltipTransform;

    public void UpdateTooltip(string _materialName, string _materialDescription)
    {
        materialName.text = _materialName;
        materialDescription.text = _materialDescription;

        // The argument is checked for null and the assigned text for empty, so both cases hide the
        // description.
        if (_materialDescription == null || materialDescription.text == "")
            materialDescription.gameObject.SetActive(false);
        else
            materialDescription.gameObject.SetActive(true);
    }

    public void ShowTooltip()
    {
        gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipTransform);
    }

    public void HideTooltip()
    {
        gameObject.SetActive(false);
    }
}
