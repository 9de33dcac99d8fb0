/*
 * Shows itself with the given skill sprite; deactivating leaves that sprite on the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapSkillIndicator : MonoBehaviour
{
    public Image skillBeingSwapedImage;

    public void ActivateSwapIndicator(Sprite skillSprite)
    {
        gameObject.SetActive(true);
        skillBeingSwapedImage.sprite = skillSprite;
    }

    public void DeactivateSwapIndicator()
    {
        gameObject.SetActive(false);
    }
}
