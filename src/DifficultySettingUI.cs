/*
 * Lets the player step through the difficulties as a ring: Explorer, Easy, Normal, Hard,
 * Malignous. Each step stores the new setting in GameplayManager and shows its localized label.
 * Explorer can be reached only in localization mode, or when the saved state of the chosen area
 * and stage equals 4. Otherwise Explorer is skipped, and SetInitialValue demotes a stored Explorer
 * to Normal. Each step left or right also plays a hover sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class DifficultySettingUI : MonoBehaviour
{
    public TextMeshProUGUI difficultyText;
    public SoundEffectsManager soundEffectsManager;

    public LocalizedString explorerLocalizedString;
    public LocalizedString easyLocalizedString;
    public LocalizedString normalLocalizedString;
    public LocalizedString hardLocalizedString;
    public LocalizedString malignousLocalizedString;

    /// <summary>
    /// Only the Explorer case writes a setting here; every other case just shows the label for the
    /// value already stored.
    /// </summary>
    public void SetInitialValue()
    {
        switch (GameplayManager.instance.GetCurrentDifficultySetting())
        {
            case DifficultySetting.Explorer:
                // In localization mode Explorer is kept whatever the stage's saved state is.
                if(SaveStateManager.instance.isLocalizationMode)
                {
                    GameplayManager.instance.SetDifficultySetting(DifficultySetting.Explorer);
                    difficultyText.text = explorerLocalizedString.GetLocalizedString();
                }
                else
                {
                    // The state is loaded for the chosen area and stage indices, and only a value
                    // of 4 keeps Explorer; any other value replaces it with Normal.
                    if (SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex()) == 4)
                    {
                        GameplayManager.instance.SetDifficultySetting(DifficultySetting.Explorer);
                        difficultyText.text = explorerLocalizedString.GetLocalizedString();
                    }
                    else
                    {
                        GameplayManager.instance.SetDifficultySetting(DifficultySetting.Normal);
                        difficultyText.text = normalLocalizedString.GetLocalizedString();
                    }
                }                
                
                break;
            case DifficultySetting.Easy:
                difficultyText.text = easyLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Hard:
                difficultyText.text = hardLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Malignous:
                difficultyText.text = malignousLocalizedString.GetLocalizedString();
                break;
            // Covers Normal and any value not listed above.
            default:
                difficultyText.text = normalLocalizedString.GetLocalizedString();
                break;
        }
    }

    /// <summary>
    /// Steps one place down the ring: Malignous to Hard, Hard to Normal, Normal to Easy. Easy goes
    /// to Explorer when allowed, otherwise to Malignous. Explorer wraps to Malignous.
    /// </summary>
    public void ChangeDifficultyLeft()
    {        
        switch (GameplayManager.instance.GetCurrentDifficultySetting())
        {
            case DifficultySetting.Explorer:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Malignous);
                difficultyText.text = malignousLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Easy:
                if (SaveStateManager.instance.isLocalizationMode)
                {
                    GameplayManager.instance.SetDifficultySetting(DifficultySetting.Explorer);
                    difficultyText.text = explorerLocalizedString.GetLocalizedString();
                }
                else
                {
                    // This is the same Explorer gate as in SetInitialValue. When it fails, Easy
                    // wraps straight to Malignous.
                    if (SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex()) == 4)
                    {
                        GameplayManager.instance.SetDifficultySetting(DifficultySetting.Explorer);
                        difficultyText.text = explorerLocalizedString.GetLocalizedString();
                    }
                    else
                    {
                        GameplayManager.instance.SetDifficultySetting(DifficultySetting.Malignous);
                        difficultyText.text = malignousLocalizedString.GetLocalizedString();
                    }
                }                
                break;
            case DifficultySetting.Normal:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Easy);
                difficultyText.text = easyLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Hard:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Normal);
                difficultyText.text = normalLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Malignous:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Hard);
                difficultyText.text = hardLocalizedString.GetLocalizedString();
                break;
        }

        // The sound plays even when the current setting matched no case and nothing changed.
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
    }

    /// <summary>
    /// Steps one place up the ring: Explorer to Easy, Easy to Normal, Normal to Hard, Hard to
    /// Malignous. Malignous wraps to Explorer when allowed, otherwise to Easy.
    /// </summary>
    public void ChangeDifficultyRight()
    {
        switch (GameplayManager.instance.GetCurrentDifficultySetting())
        {
            case DifficultySetting.Explorer:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Easy);
                difficultyText.text = easyLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Easy:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Normal);
                difficultyText.text = normalLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Normal:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Hard);
                difficultyText.text = hardLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Hard:
                GameplayManager.instance.SetDifficultySetting(DifficultySetting.Malignous);
                difficultyText.text = malignousLocalizedString.GetLocalizedString();
                break;
            case DifficultySetting.Malignous:
                if (SaveStateManager.instance.isLocalizationMode)
                {
                    GameplayManager.instance.SetDifficultySetting(DifficultySetting.Explorer);
                    difficultyText.text = explorerLocalizedString.GetLocalizedString();
                }
                else
                {
                    // When the Explorer gate fails, the wrap lands on Easy, so Explorer is skipped
                    // in this direction too.
                    if (SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex()) == 4)
                    {
                        GameplayManager.instance.SetDifficultySetting(DifficultySetting.Explorer);
                        difficultyText.text = explorerLocalizedString.GetLocalizedString();
                    }
                    else
                    {
                        GameplayManager.instance.SetDifficultySetting(DifficultySetting.Easy);
                        difficultyText.text = easyLocalizedString.GetLocalizedString();
                    }
                }                
                break;
        }

        // The sound plays after the label is updated, whether or not the setting changed.
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
    }
}
