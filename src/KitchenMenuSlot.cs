/*
 * Holds one recipe cell of the kitchen grid. SetRecipe shows the recipe sprite and a lock overlay
 * when it isn't unlocked, RemoveRecipe empties the cell and clears the lock, and SelectSlot and
 * RemoveSelection swap the frame sprite. isLocked mirrors the overlay and decides whether picking
 * the recipe opens the cost panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class KitchenMenuSlot : MonoBehaviour
{
    public Image slotImage;
    public Image foodRecipeImage;
    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;
    public GameObject lockedSprite;

    public FoodRecipe foodRecipe;

    public bool isLocked;

    public void SetRecipe(FoodRecipe recipe, bool isUnlocked)
    {
        foodRecipe = recipe;
        foodRecipeImage.enabled = true;
        foodRecipeImage.sprite = foodRecipe.foodRecipeSprite;

        if(isUnlocked)
        {
            lockedSprite.SetActive(false);
            isLocked = false;
        }
        else
        {
            lockedSprite.SetActive(true);
            isLocked = true;
        }
    }

    public void RemoveRecipe()
    {
        foodRecipeImage.enabled = false;
        foodRecipe = null;
        isLocked = false;
        lockedSprite.SetActive(false);
    }

    public void SelectSlot()
    {
        slotImage.sprite = selectedSlotImage;
    }

    public void RemoveSelection()
    {
        slotImage.sprite = normalSlotImage;
    }

    /// <summary>
    /// Changes nothing on an unlocked slot; the menu calls it after cooking spends the materials.
    /// </summary>
    public void Unlock()
    {
        if(isLocked)
        {
            isLocked = false;
            lockedSprite.SetActive(false);
        }
    }
}
