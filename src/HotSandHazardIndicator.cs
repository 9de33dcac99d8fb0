/*
 * Shows hazard progress by setting an image's fill amount and a danger indicator's opacity from
 * one value.
 */
using UnityEngine;
using UnityEngine.UI;

public class HotSandHazardIndicator : SpecialHazardIndicator
{
    public Image image;
    public Image dangerIndicator;

    public void UpdateFill(float fill)
    {
        image.fillAmount = fill;
        // Keeps the indicator's colour and uses the fill as alpha, so 0.5 gives a half-transparent
        // indicator.
        dangerIndicator.color = new Color(dangerIndicator.color.r, dangerIndicator.color.g, dangerIndicator.color.b, fill);
    }
}
