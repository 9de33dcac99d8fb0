/*
 * One row of a building's level list. DefineValues fills in the level label and the effect text,
 * and ToggleLockedColor switches the text and background colours between a locked look and an
 * unlocked look.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingLevelInfoCell : MonoBehaviour
{
    public TextMeshProUGUI levelNumberText, levelEffectText;
    public Image background;
    public Color backgroundLockedColor, levelEffectUnlockedColor, lockedColor, backgroundUnavailableColor, levelEffectUnavailableColor, UnavailableColor;
    
    public void DefineValues(string levelNumber, string levelEffect)
    {
        // For example, "3" shows as "Lv 3".
        levelNumberText.text = "Lv " + levelNumber;
        levelEffectText.text = levelEffect;
    }

    public void ToggleLockedColor(bool isActive)
    {
        if (isActive)
        {
            levelNumberText.color = lockedColor;
            levelEffectText.color = lockedColor;
            background.color = backgroundLockedColor;
        }
        else
        {
            // The unlocked look uses fixed black level text and a white background rather than
            // colours set in the inspector.
            levelNumberText.color = Color.black;
            levelEffectText.color = levelEffectUnlockedColor;
            background.color = Color.white;
        }
    }
}
