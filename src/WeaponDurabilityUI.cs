/*
 * Weapon status display. It shows durability as current/max, an upgrade level badge, an upgrade
 * chance text and an annealing-sand indicator. A sharpening bar uses its sprite to show the level
 * and its fill to show progress. ResetUI returns every part except the upgrade chance text to its
 * empty state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeaponDurabilityUI : MonoBehaviour
{
    public TextMeshProUGUI durabilityText, upgradeLevelText, upgradeChanceText;
    public Image annealingSandBuffIndicator, sharpeningBuffFillImage;
    public Sprite sharpeningLvl1Color, sharpeningLvl2Color, sharpeningLvl3Color;

    public void UpdateSharpeningLevel(int level)
    {
        // Only levels 1 to 3 have sprites; any other value keeps the current sprite.
        switch (level)
        {
            case 1:
                sharpeningBuffFillImage.sprite = sharpeningLvl1Color;
                break;
            case 2:
                sharpeningBuffFillImage.sprite = sharpeningLvl2Color;
                break;
            case 3:
                sharpeningBuffFillImage.sprite = sharpeningLvl3Color;
                break;
        }
    }

    public void UpdateSharpeningFill(float fillAmount)
    {
        // Image.fillAmount is clamped to the range 0 to 1.
        sharpeningBuffFillImage.fillAmount = fillAmount;
    }

    public void UpdateAnnealingBuff(bool isActive)
    {
        if (isActive)
            annealingSandBuffIndicator.gameObject.SetActive(true);
        else
            annealingSandBuffIndicator.gameObject.SetActive(false);
    }

    public void UpdateUpgradeLevel(int level)
    {
        // Level 0 hides the badge; level 2, for example, shows "+2".
        if (level == 0)
            upgradeLevelText.gameObject.SetActive(false);
        else
        {
            upgradeLevelText.gameObject.SetActive(true);
            upgradeLevelText.text = "+" + level.ToString();
        }
    }

    public void ToggleUpgradeChance(bool isActive)
    {
        upgradeChanceText.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The text is shown exactly as given; ToggleUpgradeChance controls its visibility separately.
    /// </summary>
    public void UpdateUpgradeChance(string text)
    {
        upgradeChanceText.text = text;
    }

    public void UpdateDurability(int currentDurability, int maxDurability)
    {
        // For example, 7 and 10 show as "7/10"; ResetUI passes 0 and 0, which gives "0/0".
        durabilityText.text = currentDurability.ToString() + "/" + maxDurability.ToString();
    }

    public void ResetUI()
    {
        UpdateAnnealingBuff(false);
        UpdateUpgradeLevel(0);
        UpdateSharpeningFill(0.0f);
        UpdateDurability(0, 0);
        // Puts the sprite back to the level 1 look after the fill has been cleared to zero.
        UpdateSharpeningLevel(1);
    }
}
