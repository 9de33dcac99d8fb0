/*
 * Shows a servable count as text and as an Image fill, and switches the text color while serving
 * is active.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ServableAmountUI : MonoBehaviour
{
    public TextMeshProUGUI amountText;
    public Color normalColor;
    public Color activatedColor;
    public Image progressFillImage;
    
    private float currentFill; 

    public void UpdateAmountText(int amount)
    {
        // The fill is the count divided by 20, so 5 gives 0.25 and 20 a full bar; Image.fillAmount
        // clamps to 0..1, so counts above 20 still show as full.
        currentFill = amount / 20f;
        amountText.text = amount.ToString();
        progressFillImage.fillAmount = currentFill;
    }

    public void ActivateServe()
    {
        amountText.color = activatedColor;
    }

    public void DeactivateServe()
    {
        amountText.color = normalColor;
    }
}
