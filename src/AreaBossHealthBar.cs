/*
 * A thin wrapper over a boss health bar: it sets the name text, sets the image fill (Unity's Image
 * fill runs from 0 to 1), and plays the Vanish animation.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AreaBossHealthBar : MonoBehaviour
{
    public TextMeshProUGUI bossNameText;

    public Image healthBarImage;

    public Animator animator;

    public void UpdateBossNameText(string bossName)
    {
        bossNameText.text = bossName;
    }

    public void UpdateHealthBarFill(float fillAmount)
    {
        healthBarImage.fillAmount = fillAmount;
    }

    public void Vanish()
    {
        animator.Play("Vanish");
    }
}
