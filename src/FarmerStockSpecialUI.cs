/*
 * Shows a stock of crop slots. Start turns on the first currentAmountOfStock indicator objects,
 * and IncreaseStock reveals one more. UpdateStock puts the given crop sprites into the slot images
 * in order and fills the remaining visible slots with a placeholder. GetCurrentStockSize reports
 * how many slots are currently visible.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FarmerStockSpecialUI : MonoBehaviour
{
    public List<GameObject> stockIndicators = new List<GameObject>();
    public List<Image> cropImages = new List<Image>();
    public Sprite noImageSprite;

    /// <summary>
    /// Starts at two visible slots; both lists need at least as many entries as this count ever
    /// reaches.
    /// </summary>
    private int currentAmountOfStock = 2;

    void Start()
    {
        for(int i = 0; i < currentAmountOfStock; i++)
        {
            stockIndicators[i].SetActive(true);
        }
    }
    
    public void UpdateStock(List<Sprite> currentCropImages)
    {
        for(int i = 0; i < currentCropImages.Count; i++)
        {
            cropImages[i].sprite = currentCropImages[i];
        }

        // Slots after the supplied sprites, up to the stock size, get noImageSprite; e.g. one
        // sprite with a stock of 3 blanks slots 1 and 2.
        for(int i = currentCropImages.Count; i < currentAmountOfStock; i++)
        {
            cropImages[i].sprite = noImageSprite;
        }
    }

    public void IncreaseStock()
    {
        currentAmountOfStock++;
        // The count is raised first, so index count - 1 is the newly added slot, e.g. going from 2
        // to 3 turns on indicator 2.
        stockIndicators[currentAmountOfStock - 1].SetActive(true);
    }

    public int GetCurrentStockSize()
    {
        return currentAmountOfStock;
    }
}
