using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AccessibilityDodgeIndicator : MonoBehaviour
{
    public Image fillImage;
    public TextMeshProUGUI numberOfUses;
    public bool hasNumberOfUses;

    /// <summary>
    /// Updates the indicator fill amount
    /// </summary>
    /// <param name="amount"> Fill amount value </param>
    public void UpdateIndicatorFillAmount(float amount)
    {
        // Image.fillAmount clamps to 0–1, so a ratio slightly above 1 shows as full.
        fillImage.fillAmount = amount;
    }

    public void UpdateNumberOfUses(int amount)
    {
        numberOfUses.text = amount.ToString();
    }
}
