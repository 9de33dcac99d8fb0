/*
 * Runs the graphics page of the settings screen. It reads the live display mode, vsync count and
 * resolution from Unity's Screen and QualitySettings, and reads pixel-perfect and the frame-rate
 * lock from SettingsManager, then selects the matching choice in innerOptions slots 0 to 3. The UI
 * setters apply changes directly to Screen, QualitySettings or Application and play a confirm
 * sound. Resolution is stepped with left and right arrows through a cached array of supported
 * resolutions, but only when the window is not windowed. Setting a frame-rate lock also rewrites
 * vsync and refreshes the vsync row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class GraphicsSettingsCategoryManager : SettingsCategoryManager
{
    /// <summary>
    /// Used only to check whether the screen is open during battle, where pixel-perfect changes are
    /// also pushed to StageManager.
    /// </summary>
    public SettingsScreenManager settingsScreenManager;

    public TextMeshProUGUI resolutionText;

    private List<string> resolutionNames = new List<string>();
    /// <summary>
    /// Filled from Screen.resolutions on the first load that is not windowed and reused after that;
    /// resolutionNames and currentResolutionIndex are rebuilt from it on each load.
    /// </summary>
    private Resolution[] resolutions;

    private int currentResolutionIndex;

    public override void DefineCategoryInitialValues()
    {
        base.DefineCategoryInitialValues();

        LoadDisplayModeSetting();

        // The resolution row needs its list too, or a first press in fullscreen finds none.
        LoadResolutionSetting();

        LoadVSyncModeSetting();

        LoadPixelPerfectSetting();

        LoadFPSLockSetting();

        isInitialized = true;
    }

    public void SetDisplayModeSetting(bool isActive)
    {
        if (isActive)
        {
            // Switching to fullscreen first sizes the window to the display's native width and
            // height, then sets the mode, then reloads the resolution row.
            Screen.SetResolution(Display.main.systemWidth, Display.main.systemHeight, Screen.fullScreen);
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;

            LoadResolutionSetting();
        }
        else
        {
            // Windowed keeps the current size; the resolution arrows and the resolution reload do
            // nothing in this mode.
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetVSyncModeSetting(bool isActive)
    {
        if (isActive)
        {
            // 1 waits for every vertical blank, and 0 turns vsync off.
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void SetPixelPerfectSetting(bool isActive)
    {
        SettingsManager.instance.SavePixelPerfectSetting(isActive);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        // The change is pushed to the running stage only during battle; otherwise it is only
        // saved.
        if (settingsScreenManager.isBattleScreen)
        {
            StageManager.instance.TogglePixelPerfectSetting();
        }
    }

    public void SetFPSLockSetting(int value)
    {
        SettingsManager.instance.SaveFPSLockSetting(value);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        Application.targetFrameRate = value;

        // A nonzero lock turns vsync off because Unity ignores targetFrameRate while vSyncCount is
        // above 0; a lock of 0 turns vsync back on.
        if (value != 0)
        {
            QualitySettings.vSyncCount = 0;
        }
        else
        {
            QualitySettings.vSyncCount = 1;
        }

        // Rereads vSyncCount so the vsync row shows the change just made.
        LoadVSyncModeSetting();
    }

    public void MoveResolutionOptionRight()
    {
        if (Screen.fullScreenMode == FullScreenMode.Windowed) return;

        currentResolutionIndex++;

        // Wraps past the end: with 10 entries, index 9 becomes 0; the chosen size is applied in
        // the current fullscreen mode.
        if (currentResolutionIndex >= resolutionNames.Count)
        {
            currentResolutionIndex = 0;
        }

        Screen.SetResolution(resolutions[currentResolutionIndex].width, resolutions[currentResolutionIndex].height, Screen.fullScreenMode);
        resolutionText.text = resolutionNames[currentResolutionIndex];

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void MoveResolutionOptionLeft()
    {
        if (Screen.fullScreenMode == FullScreenMode.Windowed) return;

        currentResolutionIndex--;

        // Wraps below zero: with 10 entries, index 0 becomes 9.
        if (currentResolutionIndex < 0)
        {
            currentResolutionIndex = resolutionNames.Count - 1;
        }

        Screen.SetResolution(resolutions[currentResolutionIndex].width, resolutions[currentResolutionIndex].height, Screen.fullScreenMode);
        resolutionText.text = resolutionNames[currentResolutionIndex];

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    private void LoadDisplayModeSetting()
    {
        // Modes other than FullScreenWindow and Windowed, such as exclusive fullscreen, select
        // neither choice.
        if(Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
        {
            innerOptions[0].SetHoveredOption(0);
            innerOptions[0].SelectOption(0);
        }
        else if (Screen.fullScreenMode == FullScreenMode.Windowed)
        {
            innerOptions[0].SetHoveredOption(1);
            innerOptions[0].SelectOption(1);
        }
    }

    private void LoadVSyncModeSetting()
    {
        if (QualitySettings.vSyncCount > 0)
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

    private void LoadResolutionSetting()
    {
        if (Screen.fullScreenMode == FullScreenMode.Windowed) return;

        if (resolutions == null || resolutions.Length == 0)
        {
            resolutions = Screen.resolutions;
        }

        // Starts at 0, and the loop sets it to the last entry whose width and height both equal
        // the current resolution. For example, with entries 1280x720 and 1920x1080 at a current
        // size of 1920x1080, the index becomes 1; if nothing matches, it stays 0.
        currentResolutionIndex = 0;
        resolutionNames.Clear();

        for (int i = 0; i < resolutions.Length; i++)
        {
            resolutionNames.Add(resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString());

            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            }
        }

        resolutionText.text = resolutionNames[currentResolutionIndex];
    }

    private void LoadPixelPerfectSetting()
    {
        // Here a stored true selects choice 1.
        if (SettingsManager.instance.LoadPixelPerfectSetting())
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

    private void LoadFPSLockSetting()
    {
        var value = SettingsManager.instance.LoadFPSLockSetting();

        // Maps the lock value to a choice: 30 selects 0, 45 selects 1, 0 selects 3, and any other
        // value selects 2.
        if (value == 0)
        {
            innerOptions[3].SetHoveredOption(3);
            innerOptions[3].SelectOption(3);
        }
        else if (value == 30)
        {
            innerOptions[3].SetHoveredOption(0);
            innerOptions[3].SelectOption(0);
        }
        else if (value == 45)
        {
            innerOptions[3].SetHoveredOption(1);
            innerOptions[3].SelectOption(1);
        }
        else
        {
            innerOptions[3].SetHoveredOption(2);
            innerOptions[3].SelectOption(2);
        }
    }
}
