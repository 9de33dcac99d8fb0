/*
 * Runs the game page of the settings screen. On initialization it reads each stored preference
 * through SettingsManager.instance and shows it in the UI: toggle rows by selecting one of two
 * choices in innerOptions slots 0 to 4, deadzones as one-decimal text, and language as a name from
 * languageOptions. The public setters are called from the UI, write the new value back through
 * SettingsManager and play a confirm, increase or decrease sound. Language is the only setting
 * whose index is also kept here, in currentLanguageIndex, which the arrows step through with
 * wraparound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using Steamworks;
using System.Linq;

public class GameSettingsCategoryManager : SettingsCategoryManager
{
    /// <summary>
    /// Display names indexed the same way as the index passed to SettingsManager.SetLanguage; the
    /// list's count sets where SetLanguageSetting wraps.
    /// </summary>
    public List<string> languageOptions = new List<string>();

    public InputActionAsset inputActions;

    public TextMeshProUGUI leftStickDeadzoneText;
    public TextMeshProUGUI rightStickDeadzoneText;

    public TextMeshProUGUI languageText;
    /// <summary>
    /// Filled by LoadLanguageSetting during initialization and then stepped by SetLanguageSetting.
    /// </summary>
    private int currentLanguageIndex;

    public override void DefineCategoryInitialValues()
    {
        base.DefineCategoryInitialValues();

        LoadCameraShakeSetting();

        LoadDamageNumbersSetting();

        LoadHitEffectSetting();

        LoadLeftStickDeadzoneSetting();

        LoadMinAimDeadzoneSetting();

        LoadSkillAutoBetweenRunsSetting();

        LoadDodgeDirectionSetting();

        LoadLanguageSetting();

        isInitialized = true;
    }

    public void SetCameraShakeSetting(bool isActive)
    {
        SettingsManager.instance.SaveScreenShakeSetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetDamageNumbersSetting(bool isActive)
    {
        SettingsManager.instance.SaveDamageNumbersSetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetAutoAttackSetting(bool isActive)
    {
        SettingsManager.instance.SaveAutoAttackSetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetSkillAutoBetweenRunsSetting(bool isActive)
    {
        // Saves the opposite of isActive: a true argument stores false.
        SettingsManager.instance.SaveAutoBetweenRunsSetting(!isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetDodgeDirectionSetting(bool isActive)
    {
        SettingsManager.instance.SaveDodgeDirectionSetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetHitEffectSetting(bool isActive)
    {
        SettingsManager.instance.SaveHitEffectDisplaySetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetLeftStickDeadzoneSetting(bool isIncreasing)
    {
        if(isIncreasing)
        {
            // Reads the current value, adds 0.1 and saves it; for example 0.2 becomes 0.3, and the
            // label shows "0.3" because of the "F1" format.
            SettingsManager.instance.SaveLeftStickDeadzoneSetting(SettingsManager.instance.LoadLeftStickDeadzoneSetting() + 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            SettingsManager.instance.SaveLeftStickDeadzoneSetting(SettingsManager.instance.LoadLeftStickDeadzoneSetting() - 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        // The label rereads the saved value instead of reusing the computed one, so it shows what
        // SettingsManager holds after the save.
        leftStickDeadzoneText.text = SettingsManager.instance.LoadLeftStickDeadzoneSetting().ToString("F1");
    }

    public void SetMinAimDeadzoneSetting(bool isIncreasing)
    {
        if (isIncreasing)
        {
            SettingsManager.instance.SaveMinAimDeadzoneSetting(SettingsManager.instance.LoadMinAimDeadzoneSetting() + 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            SettingsManager.instance.SaveMinAimDeadzoneSetting(SettingsManager.instance.LoadMinAimDeadzoneSetting() - 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        // The min aim deadzone is shown in the field named rightStickDeadzoneText.
        rightStickDeadzoneText.text = SettingsManager.instance.LoadMinAimDeadzoneSetting().ToString("F1");
    }

    public void SetLanguageSetting(bool isIncreasing)
    {
        if(isIncreasing)
        {
            currentLanguageIndex++;

            // Wraps both ways: with 3 languages, index 2 plus one becomes 0, and 0 minus one
            // becomes 2.
            if(currentLanguageIndex >= languageOptions.Count)
            {
                currentLanguageIndex = 0;
            }
        }
        else
        {
            currentLanguageIndex--;

            if (currentLanguageIndex < 0)
            {
                currentLanguageIndex = languageOptions.Count - 1;
            }
        }

        // The new index is applied first, and the label then reads the same index from
        // languageOptions.
        SettingsManager.instance.SetLanguage(currentLanguageIndex);

        languageText.text = languageOptions[currentLanguageIndex];
    }

    private void LoadLeftStickDeadzoneSetting()
    {
        leftStickDeadzoneText.text = SettingsManager.instance.LoadLeftStickDeadzoneSetting().ToString("F1");
    }

    private void LoadMinAimDeadzoneSetting()
    {
        rightStickDeadzoneText.text = SettingsManager.instance.LoadMinAimDeadzoneSetting().ToString("F1");
    }

    private void LoadCameraShakeSetting()
    {
        // A stored true selects choice 0 and false selects choice 1; hover and selection are set
        // together so the cursor starts on the stored choice.
        if (SettingsManager.instance.LoadScreenShakeSetting())
        {
            innerOptions[0].SetHoveredOption(0);
            innerOptions[0].SelectOption(0);
        }
        else
        {
            innerOptions[0].SetHoveredOption(1);
            innerOptions[0].SelectOption(1);
        }
    }

    private void LoadDamageNumbersSetting()
    {
        if (SettingsManager.instance.LoadDamageNumbersSetting())
        {
            innerOptions[1].SetHoveredOption(0);
            innerOptions[1].SelectOption(0);
        }
        else
        {
            innerOptions[1].SetHoveredOption(1);
            innerOptions[1].SelectOption(1);
        }
    }

    private void LoadHitEffectSetting()
    {
        // The mapping is reversed compared with the rows above: a stored true selects choice 1.
        if (SettingsManager.instance.LoadHitEffectSetting())
        {
            innerOptions[2].SetHoveredOption(1);
            innerOptions[2].SelectOption(1);
        }
        else
        {
            innerOptions[2].SetHoveredOption(0);
            innerOptions[2].SelectOption(0);
        }
    }

    private void LoadSkillAutoBetweenRunsSetting()
    {
        // Also reversed: a stored true selects choice 1, which lines up with the inverted save in
        // SetSkillAutoBetweenRunsSetting.
        if (SettingsManager.instance.LoadAutoBetweenRunsSetting())
        {
            innerOptions[3].SetHoveredOption(1);
            innerOptions[3].SelectOption(1);
        }
        else
        {
            innerOptions[3].SetHoveredOption(0);
            innerOptions[3].SelectOption(0);
        }
    }

    private void LoadDodgeDirectionSetting()
    {
        if (SettingsManager.instance.LoadDodgeDirectionSetting())
        {
            innerOptions[4].SetHoveredOption(0);
            innerOptions[4].SelectOption(0);
        }
        else
        {
            innerOptions[4].SetHoveredOption(1);
            innerOptions[4].SelectOption(1);
        }
    }

    private void LoadLanguageSetting()
    {
        // The stored index is used directly into languageOptions, so it has to be within the
        // list's range.
        currentLanguageIndex = SettingsManager.instance.GetLanguageIndex();
        languageText.text = languageOptions[currentLanguageIndex];
    }
}
