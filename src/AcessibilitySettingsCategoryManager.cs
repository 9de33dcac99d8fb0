/*
 * Drives the accessibility page of the settings screen. On setup it copies the saved outline and
 * dodge-indicator flags into the first two inner option selectors, and writes the three saved
 * opacity modifiers into their labels as percentages. The public setters are called by UI
 * controls. Each one saves through SettingsManager.instance and plays a sound. The toggles also
 * apply to the live player when the settings screen is open in battle, and the opacity setters
 * refresh their label from the value read back after saving.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AcessibilitySettingsCategoryManager : SettingsCategoryManager
{
    /// <summary>
    /// Only isBattleScreen is read from this, to decide whether a toggle also applies to the
    /// current player.
    /// </summary>
    public SettingsScreenManager settingsScreenManager;

    /// <summary>
    /// Each label shows a stored fraction as a rounded whole percentage, e.g. a stored 0.7 is shown
    /// as "70%".
    /// </summary>
    public TextMeshProUGUI opacityModifierText;
    public TextMeshProUGUI playerObjectOpacityModifierText;
    public TextMeshProUGUI particlesOpacityModifierText;

    /// <summary>
    /// Runs the base setup first, then loads each of the five settings into its widget;
    /// isInitialized is set only after every load has run.
    /// </summary>
    public override void DefineCategoryInitialValues()
    {
        base.DefineCategoryInitialValues();
        LoadAcessibilityCharacterOutlineSetting();
        LoadAcessibilityDodgeIndicatorSetting();
        LoadOpacityModifierSetting();
        LoadPlayerObjectOpacityModifierSetting();
        LoadParticlesOpacityModifierSetting();

        isInitialized = true;
    }

    public void SetAcessibilityCharacterOutlineSetting(bool isActive)
    {
        // The bool comes from the selector and is saved before the sound plays and before any live
        // toggle.
        SettingsManager.instance.SaveAccessibilityCharacterOutlineSetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        // Only in battle is there a StageManager player to update; the toggle call takes no
        // argument, so it flips the player's current display rather than applying isActive.
        if(settingsScreenManager.isBattleScreen == true)
        {
            StageManager.instance.player.ToggleAccessibilityOutline();
        }
    }

    public void SetAcessibilityDodgeIndicatorSetting(bool isActive)
    {
        SettingsManager.instance.SaveAccessibilityDodgeIndicatorSetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        // Same rule as the outline setter: the live player is touched only during battle, and the
        // call passes no value.
        if(settingsScreenManager.isBattleScreen == true)
        {
            StageManager.instance.player.ToggleAccessibilityDodgeIndicator();
        }
    }

    /// <summary>
    /// Steps the stored opacity modifier by 0.1 per call, reading and saving through
    /// SettingsManager; no clamp is applied here, so any range limit depends on the save method.
    /// Example: stored 0.5 with isIncreasing true saves 0.6, and the label reads "60%".
    /// </summary>
    public void SetOpacityModifierSetting(bool isIncreasing)
    {
        if(isIncreasing == true)
        {
            SettingsManager.instance.SaveOpacityModifierSetting(SettingsManager.instance.LoadOpacityModifierSetting() + 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            SettingsManager.instance.SaveOpacityModifierSetting(SettingsManager.instance.LoadOpacityModifierSetting() - 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        // Reloads instead of reusing the computed sum, so the label matches what the manager
        // returns; F0 rounds, so float drift such as 0.6000001 still shows "60%".
        opacityModifierText.text = (SettingsManager.instance.LoadOpacityModifierSetting() * 100f).ToString("F0") + "%";
    }

    /// <summary>
    /// Same 0.1 step, sound choice and label refresh as SetOpacityModifierSetting, applied to the
    /// player-object opacity value.
    /// </summary>
    public void SetPlayerObjectOpacityModifierSetting(bool isIncreasing)
    {
        if(isIncreasing == true)
        {
            SettingsManager.instance.SavePlayerObjectOpacityModifierSetting(SettingsManager.instance.LoadPlayerObjectOpacityModifierSetting() + 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            SettingsManager.instance.SavePlayerObjectOpacityModifierSetting(SettingsManager.instance.LoadPlayerObjectOpacityModifierSetting() - 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        playerObjectOpacityModifierText.text = (SettingsManager.instance.LoadPlayerObjectOpacityModifierSetting() * 100f).ToString("F0") + "%";
    }

    /// <summary>
    /// Same 0.1 step, sound choice and label refresh as SetOpacityModifierSetting, applied to the
    /// particles opacity value.
    /// </summary>
    public void SetParticlesOpacityModifierSetting(bool isIncreasing)
    {
        if(isIncreasing == true)
        {
            SettingsManager.instance.SaveParticlesOpacityModifierSetting(SettingsManager.instance.LoadParticlesOpacityModifierSetting() + 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            SettingsManager.instance.SaveParticlesOpacityModifierSetting(SettingsManager.instance.LoadParticlesOpacityModifierSetting() - 0.1f);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        particlesOpacityModifierText.text = (SettingsManager.instance.LoadParticlesOpacityModifierSetting() * 100f).ToString("F0") + "%";
    }

    /// <summary>
    /// Maps the saved bool onto selector 0, with option 0 meaning on and option 1 meaning off;
    /// hover is set along with selection so the highlighted and chosen entries agree.
    /// </summary>
    void LoadAcessibilityCharacterOutlineSetting()
    {
        if(SettingsManager.instance.LoadAccessibilityCharacterOutlineSetting() == true)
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

    /// <summary>
    /// Same mapping as the outline loader, applied to selector 1.
    /// </summary>
    void LoadAcessibilityDodgeIndicatorSetting()
    {
        if(SettingsManager.instance.LoadAccessibilityDodgeIndicatorSetting() == true)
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

    /// <summary>
    /// Uses the same percentage format as the setters, so the label looks the same before and after
    /// the first change.
    /// </summary>
    void LoadOpacityModifierSetting()
    {
        opacityModifierText.text = (SettingsManager.instance.LoadOpacityModifierSetting() * 100f).ToString("F0") + "%";
    }

    void LoadPlayerObjectOpacityModifierSetting()
    {
        playerObjectOpacityModifierText.text = (SettingsManager.instance.LoadPlayerObjectOpacityModifierSetting() * 100f).ToString("F0") + "%";
    }

    void LoadParticlesOpacityModifierSetting()
    {
        particlesOpacityModifierText.text = (SettingsManager.instance.LoadParticlesOpacityModifierSetting() * 100f).ToString("F0") + "%";
    }
}
