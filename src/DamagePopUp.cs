/*
 * Shows a number popup whose color marks it as critical, healing or normal damage. The popup's
 * direction is set through an animator float.
 */
using TMPro;
using UnityEngine;

public class DamagePopUp : MonoBehaviour
{    
    public TextMeshPro damageText;
    private Animator animator;
    public Color normalColor;
    public Color criticalColor;
    public Color healingColor;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetText(int damageValue, bool damageFromRight, bool isCritical, bool isHealing)
    {
        // Critical is tested first, so a value flagged both critical and healing gets the critical
        // color.
        if (isCritical)
        {
            damageText.color = criticalColor;
            ChangeText(damageValue, damageFromRight);
        }
        else if(isHealing)
        {
            damageText.color = healingColor;
            ChangeText(damageValue, damageFromRight);
        }
        else
        {
            damageText.color = normalColor;
            ChangeText(damageValue, damageFromRight);
        }            
    }

    private void ChangeText(int damageValue, bool damageFromRight)
    {
        // The float is set to 1 only when the hit is not from the right; otherwise it keeps
        // whatever value it already holds.
        if (!damageFromRight)
        {
            animator.SetFloat("damageFromRight", 1f);
        }

        // Writes the integer's digits as characters; for example, -15 becomes "-15".
        damageText.SetCharArray(damageValue.ToString().ToCharArray());
    }
}
