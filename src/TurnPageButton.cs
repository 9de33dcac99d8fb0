/*
 * Adds a keyboard-only hover sprite to a page-turn button. Adapting to the control scheme records
 * whether Keyboard&Mouse is active, and hovering swaps the sprite only in that case.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnPageButton : UIButton
{
    public Sprite keyboardHoveredImage;
    private bool isKeyboardButton;

    public override void AdaptButton()
    {
        base.AdaptButton();
        if (StageManager.instance.currentControlScheme == "Keyboard&Mouse")
        {
            isKeyboardButton = true;
        }
        else
        {
            isKeyboardButton = false;
        }
    }

    public override void AdaptButton(string controlScheme)
    {
        base.AdaptButton(controlScheme);
        // Both overloads read the current scheme from StageManager; the controlScheme argument
        // goes only to the base call.
        if (StageManager.instance.currentControlScheme == "Keyboard&Mouse")
        {
            isKeyboardButton = true;
        }
        else
        {
            isKeyboardButton = false;
        }
    }

    public void ActivateHoveredImage()
    {
        if(isKeyboardButton)
        {
            buttonImage.sprite = keyboardHoveredImage;
        }
    }

    public void DeactivateHoveredImage()
    {
        if (isKeyboardButton)
        {
            // Restores the inherited keyboardButtonImage when the hover ends.
            buttonImage.sprite = keyboardButtonImage;
        }
    }
}
