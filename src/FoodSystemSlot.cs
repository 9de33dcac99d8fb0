/*
 * UI slot that shows one food recipe's sprite, and swaps its background sprite and arrow when
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodSystemSlot : MonoBehaviour
{
    [Header("References")]
    public Image slotImage;
    public Image foodRecipeImage;
    public Sprite normalSlotImage;
    public Sprite selectedSlotImage;
    public GameObject selectedArrow;

    [Header("Food System Slot")]
    public FoodRecipe foodRecipe;
    public bool isLocked;

    /// <summary>
    /// The recipe must not be null, since its sprite is read straight away.
    /// </summary>
    public void SetFoodRecipe(FoodRecipe recipe)
    {
        foodRecipe = recipe;
        foodRecipeImage.enabled = true;
        foodRecipeImage.sprite = foodRecipe.foodRecipeSprite;
    }

    public void RemoveRecipe()
    {
        // Clearing a recipe also unlocks the slot.
        foodRecipeImage.enabled = false;
        foodRecipe = null;
        isLocked = false;
    }

    public void SelectSlot()
    {
        slotImage.sprite = selectedSlotImage;
        selectedArrow.SetActive(true);
    }

    public void RemoveSelection()
    {
        slotImage.sprite = normalSlotImage;
        selectedArrow.SetActive(false);
    }
}
