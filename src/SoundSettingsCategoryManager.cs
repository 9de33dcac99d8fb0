/*
 * Shows and changes the music, sound-effect and UI volume values kept by SettingsManager.instance.
 * DefineCategoryInitialValues copies the three stored values into their labels whenever the
 * category opens. Each Set method steps one value by 10, saves it, plays a feedback sound and
 * refreshes only that label.
 */
using UnityEngine;
using TMPro;

public class SoundSettingsCategoryManager : SettingsCategoryManager
{
    [Header("Components")]
    public TextMeshProUGUI musicVolumeText;

    public TextMeshProUGUI sfxVolumeText;

    public TextMeshProUGUI uiVolumeText;

    public override void DefineCategoryInitialValues()
    {
        base.DefineCategoryInitialValues();

        LoadMusicVolumeSetting();
        LoadSFXVolumeSetting();
        LoadUIVolumeSetting();

        isInitialized = true;
    }

    public void SetMusicVolumeSetting(bool isIncreasing)
    {
        if (isIncreasing)
        {
            // Reads the stored value and saves it 10 higher, e.g. 70 becomes 80; no limit is
            // applied here, so from 100 the save call receives 110.
            SettingsManager.instance.SaveMusicVolumeSetting(SettingsManager.instance.LoadMusicVolumeSetting() + 10);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            // Same step downward: from 0 the save call receives -10.
            SettingsManager.instance.SaveMusicVolumeSetting(SettingsManager.instance.LoadMusicVolumeSetting() - 10);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        // The label is read back from SettingsManager after saving rather than taken from the
        // computed sum, so it shows the value as stored.
        musicVolumeText.text = SettingsManager.instance.LoadMusicVolumeSetting().ToString();
    }

    public void SetSFXVolumeSetting(bool isIncreasing)
    {
        if (isIncreasing)
        {
            // Same read, step by 10 and save pattern as the music volume.
            SettingsManager.instance.SaveSFXVolumeSetting(SettingsManager.instance.LoadSFXVolumeSetting() + 10);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            SettingsManager.instance.SaveSFXVolumeSetting(SettingsManager.instance.LoadSFXVolumeSetting() - 10);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        sfxVolumeText.text = SettingsManager.instance.LoadSFXVolumeSetting().ToString();
    }

    public void SetUIVolumeSetting(bool isIncreasing)
    {
        if (isIncreasing)
        {
            SettingsManager.instance.SaveUIVolumeSetting(SettingsManager.instance.LoadUIVolumeSetting() + 10);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");
        }
        else
        {
            SettingsManager.instance.SaveUIVolumeSetting(SettingsManager.instance.LoadUIVolumeSetting() - 10);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");
        }

        uiVolumeText.text = SettingsManager.instance.LoadUIVolumeSetting().ToString();
    }

    private void LoadMusicVolumeSetting()
    {
        // The private loaders only copy stored values into labels and never save.
        musicVolumeText.text = SettingsManager.instance.LoadMusicVolumeSetting().ToString();
    }

    private void LoadSFXVolumeSetting()
    {
        sfxVolumeText.text = SettingsManager.instance.LoadSFXVolumeSetting().ToString();
    }

    private void LoadUIVolumeSetting()
    {
        uiVolumeText.text = SettingsManager.instance.LoadUIVolumeSetting().ToString();
    }
}
