/*
 * Shows the player level as a localized prefix plus the number, and sets the experience bar's
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using TMPro;

public class ExperienceUI : MonoBehaviour
{
    public TextMeshProUGUI levelText;
    public LocalizedString levelString;
    public Image expBarImage;

    public void UpdateLevelText(int currentLevel)
    {
        // Level 3 gives the localized string, a space, then 3.
        levelText.text = levelString.GetLocalizedString() + " " + currentLevel.ToString();
    }

    public void UpdateExpBarFill(float fillAmount)
    {
        expBarImage.fillAmount = fillAmount;
    }
}
