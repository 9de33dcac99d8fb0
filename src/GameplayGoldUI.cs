/*
 * Shows a gold amount as plain integer text.
 */
using TMPro;
using UnityEngine;

public class GameplayGoldUI : MonoBehaviour
{
    public TextMeshProUGUI goldText;

    public void UpdateGoldAmount(int amount)
    {
        goldText.text = amount.ToString();
    }
}
