/*
 * Shows which reagent is held by setting the bottle image's sprite to match the stored Reagent
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReagentHolder : MonoBehaviour
{
    public Sprite noneSprite;
    public Sprite cinabbarSprite;
    public Sprite sulfurSprite;
    public Sprite mercurySprite;
    public Image bottleImage;
    public Reagent currentReagent;

    public void UpdateReagent(Reagent reagent) 
    {
        currentReagent = reagent;

        // A Reagent value with no case here still updates currentReagent but leaves the previous
        // sprite on the bottle.
        switch (reagent)
        {
            case Reagent.None:
                bottleImage.sprite = noneSprite;
                break;
            case Reagent.Sulfur:
                bottleImage.sprite = sulfurSprite;
                break;
            case Reagent.Cinnabar:
                bottleImage.sprite = cinabbarSprite;
                break;
            case Reagent.Mercury:
                bottleImage.sprite = mercurySprite;
                break;
        }
    }
}
