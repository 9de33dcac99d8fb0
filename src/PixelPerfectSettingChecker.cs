using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class PixelPerfectSettingChecker : MonoBehaviour
{
    PixelPerfectCamera pixelPerfectCamera;

    // Start is called before the first frame update
    //Enables or disables the pixel cam component based on the pixel perfect setting

    private void Start()
    {
        // Requires a main camera that has a PixelPerfectCamera component.
        pixelPerfectCamera = Camera.main.GetComponent<PixelPerfectCamera>();
        CheckPixelPerfectSetting();
    }

    //Checks if the setting is set, enables or disables based on the settings.
    public void CheckPixelPerfectSetting()
    {
        // The setting's value is inverted: true turns pixel-perfect rendering off.
        if (SettingsManager.instance.LoadPixelPerfectSetting())
        {
            pixelPerfectCamera.enabled = false;
        }
        else
        {
            pixelPerfectCamera.enabled = true;
        }
    }
}
