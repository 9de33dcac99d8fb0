/*
 * One row of the stage-clear summary: a material icon plus three labels for the amount owned
 * before the stage, the amount earned and the resulting total. Callers pass ready-made strings, so
 * this class does no formatting or arithmetic.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StageClearCollectedInfo : MonoBehaviour
{
    public Image materialImage;
    public TextMeshProUGUI ownedAmountText;
    public TextMeshProUGUI earnedAmountText;
    public TextMeshProUGUI totalAmountText;

    public void UpdateImage(Sprite materialSprite)
    {
        materialImage.sprite = materialSprite;
    }

    public void UpdateText(string ownedAmount, string earnedAmount, string totalAmount)
    {
        ownedAmountText.text = ownedAmount;
        earnedAmountText.text = earnedAmount;
        totalAmountText.text = totalAmount;
    }
}
