/*
 * Shows a text notification by restarting a "Show" animation, plays a no-funds sound for negative
 * messages, and restarts "Hide" on close.
 */
using TMPro;
using UnityEngine;

public class NotificationPanel : MonoBehaviour
{
    public TextMeshProUGUI notificationText;

    public Animator animator;

    public SoundEffectsManager soundEffectsManager;

    public void ShowNotification(string text, bool isNegative = false)
    {
        notificationText.text = text;

        // Normalized time 0 restarts the clip even if a notification is already on screen.
        animator.Play("Show", 0, 0f);

        if (isNegative)
            soundEffectsManager.PlaySound("event:/SFX/UI/Village_NoFunds");
    }

    public void CloseNotification()
    {
        animator.Play("Hide", 0, 0f);
    }
}
