/*
 * Shows a progress sprite chosen by index from either the three-hit list or the five-hit list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatueCompletionUI : MonoBehaviour
{
    public List<Sprite> threeHitHolderSprites = new List<Sprite>();
    public List<Sprite> fiveHitHolderSprites = new List<Sprite>();
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// currentAmount indexes the chosen list directly, so it must lie between 0 and Count − 1; a
    /// list of four sprites accepts 0 to 3.
    /// </summary>
    public void UpdateIndicator(bool isFiveHitHolderSprites, int currentAmount)
    {
        if (isFiveHitHolderSprites)
        {
            spriteRenderer.sprite = fiveHitHolderSprites[currentAmount];
        }
        else
        {
            spriteRenderer.sprite = threeHitHolderSprites[currentAmount];
        }
    }
}
