/*
 * Switches the label colour between two Inspector-chosen colours for the normal and hover states.
 */
using TMPro;
using UnityEngine;

public class TextButton : MonoBehaviour
{
    public TextMeshProUGUI buttonText;
    public Color normalTextColor;
    public Color hoverTextColor;

    public void ChangeTextToHoverColor()
    {
        buttonText.color = hoverTextColor;
    }

    public void ReturnTextToNormalColor()
    {
        buttonText.color = normalTextColor;
    }
}
