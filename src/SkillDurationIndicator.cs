/*
 * Sets a UI Image's fillAmount to the given fraction, where 1 fills it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillDurationIndicator : MonoBehaviour
{
    public Transform characterTransform;

    public Image indicatorFillImage;

    public void UpdateIndicator(float fillPercentage)
    {
        indicatorFillImage.fillAmount = fillPercentage;
    }
}
