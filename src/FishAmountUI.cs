/*
 * Displays a fish count as plain integer text in a single label.
 */
using TMPro;
using UnityEngine;

public class FishAmountUI : MonoBehaviour
{
    public TextMeshProUGUI amountText;

    public void UpdateAmountText(int amount)
    {
        amountText.text = amount.ToString();
    }
}
