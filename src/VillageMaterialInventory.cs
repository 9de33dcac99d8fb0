/*
 * Keeps the village's collected materials as two parallel lists, one of material assets and one of
 * counts, and shows them page by page in a fixed set of UI slots. InitializeInventory fills the
 * lists from saved data and then lays out the first page. The page buttons step through pages,
 * reusing the same slots for each. AddMaterial and UpdateMaterialAmount change the lists after
 * setup, and a zero amount makes the whole inventory reload from the save.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class VillageMaterialInventory : MonoBehaviour
{
    public List<InventoryMaterialSlot> materialSlots = new List<InventoryMaterialSlot>();

    public Animator animator;

    public MaterialDatabase materialDatabase;

    public GameObject materialHolderPrefab;

    public SoundEffectsManager soundEffectsManager;

    public TextMeshProUGUI pageNumberText;

    /// <summary>
    /// Tracks which animator state ToggleInventory plays next; it starts false to match the Closed
    /// state played in Start.
    /// </summary>
    private bool isOpen;

    public GameObject turnPageRightButton;

    public GameObject turnPageLeftButton;

    /// <summary>
    /// Number of pages, computed by ceiling division of the material count by amountPerPage.
    /// </summary>
    protected int pageAmount;
    protected int currentPage;
    protected int currentIndex;

    /// <summary>
    /// Parallel to materialsCollectedAmount: index i of both lists describes the same material, so
    /// the two lists are always added to and cleared together.
    /// </summary>
    private List<MaterialInfo> materialsCollected = new List<MaterialInfo>();
    private List<int> materialsCollectedAmount = new List<int>();

    /// <summary>
    /// Slots shown per page; the paging code indexes materialSlots up to this count, so the slot
    /// list needs at least this many entries.
    /// </summary>
    protected int amountPerPage = 15;

    void Start()
    {
        animator.Play("Closed", 0, 0.0f);
    }
    public void ToggleInventory()
    {
        if (isOpen)
        {
            isOpen = false;
            animator.Play("Close", 0, 0.0f);
        }
        else
        {
            isOpen = true;
            animator.Play("Open", 0, 0.0f);
        }
    }

    public void InitializeInventory()
    {
        // In localization mode every database material is saved with 10000 before the load below,
        // so the inventory opens full.
        if (GameplayManager.instance.IsLocalizationModeActive() == true)
        {
            GiveMeALotOfMaterials();
        }

        Dictionary<int, int> materialsSavedInfo = SaveStateManager.instance.LoadMaterialInfo();

        // Only entries with a count above zero are listed, and each key is used as a position in
        // the database's material list.
        foreach (KeyValuePair<int, int> pair in materialsSavedInfo)
        {
            if (materialsSavedInfo[pair.Key] > 0)
            {
                materialsCollected.Add(materialDatabase.materials[pair.Key]);
                materialsCollectedAmount.Add(materialsSavedInfo[pair.Key]);
            }
        } 

        SetInitialMaterials();
    }

    public List<MaterialInfo> GetMaterialsInInventory()
    {
        return materialsCollected;
    }

    public List<int> GetMaterialsAmountInInventory()
    {
        return materialsCollectedAmount;
    }

    protected void SetInitialMaterials()
    {
        // Ceiling division, e.g. 31 materials gives (31 + 14) / 15 = 3 pages; no materials gives
        // 0.
        pageAmount = (materialsCollected.Count + amountPerPage - 1) / amountPerPage;

        if (pageAmount > 1)
        {
            currentPage = 0;

            // With more than one page the first page is always full, so all amountPerPage slots
            // are filled.
            for (int i = 0; i < amountPerPage; i++)
            {
                materialSlots[i].SetMaterial(materialsCollected[i + (currentPage * amountPerPage)], materialsCollectedAmount[i + (currentPage * amountPerPage)]);
            }

            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
        else
        {
            currentPage = 0;

            for (int i = 0; i < materialsCollected.Count; i++)
            {
                materialSlots[i].SetMaterial(materialsCollected[i], materialsCollectedAmount[i]);
            }

            // Clears every slot past the last material so entries from an earlier layout don't
            // stay on screen.
            for (int i = materialsCollected.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++)
            {
                materialSlots[i].RemoveMaterial();
            }

            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);
            pageNumberText.text = "";
        }
    }

    public void TurnPageRight()
    {
        ShowNextPage();
    }

    public void TurnPageLeft()
    {
        ShowPreviousPage();
    }

    private void ShowNextPage()
    {
        if (pageAmount > 1)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
            currentPage = currentPage + 1;

            // On the last page only the remainder is shown, e.g. 31 materials on page 3 fills one
            // slot (31 - 30) and clears the rest; stepping past the end stays on the last page.
            if (currentPage >= pageAmount - 1)
            {
                currentPage = pageAmount - 1;

                for (int i = 0; i < materialsCollected.Count - (currentPage * amountPerPage); i++)
                {
                    materialSlots[i].SetMaterial(materialsCollected[i + (currentPage * amountPerPage)], materialsCollectedAmount[i + (currentPage * amountPerPage)]);
                }

                for (int i = materialsCollected.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++)
                {
                    materialSlots[i].RemoveMaterial();
                }
            }
            else
            {
                for (int i = 0; i < amountPerPage; i++)
                {
                    materialSlots[i].SetMaterial(materialsCollected[i + (currentPage * amountPerPage)], materialsCollectedAmount[i + (currentPage * amountPerPage)]);
                }
            }

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
    }

    private void ShowPreviousPage()
    {
        if (pageAmount > 1)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
            currentPage = currentPage - 1;

            // Stops at the first page; every earlier page is full, so all amountPerPage slots are
            // refilled.
            if (currentPage < 0)
            {
                currentPage = 0;
            }

            for (int i = 0; i < amountPerPage; i++)
            {
                materialSlots[i].SetMaterial(materialsCollected[i + (currentPage * amountPerPage)], materialsCollectedAmount[i + (currentPage * amountPerPage)]);
            }

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
    }

    public void AddMaterial(MaterialInfo materialInfo, int amount)
    {
        materialsCollected.Add(materialDatabase.materials[materialInfo.materialID]);
        materialsCollectedAmount.Add(amount);

        // Recomputes the page count so the page buttons and label appear once the list grows past
        // one page.
        pageAmount = (materialsCollected.Count + amountPerPage - 1) / amountPerPage;

        if (pageAmount > 1)
        {
            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }

        // The new material goes into the first empty slot, whichever page is showing.
        for (int i = 0; i < materialSlots.Count; i++)
        {
            if (materialSlots[i].materialInfo == null)
            {
                materialSlots[i].SetMaterial(materialInfo, amount);
                break;
            }
        }
    }

    public void UpdateMaterialAmount(int id, int amount)
    {
        // A zero count clears both lists and rebuilds them from the save, where only counts above
        // zero are kept.
        if (amount == 0)
        {
            materialsCollected.Clear();
            materialsCollectedAmount.Clear();
            InitializeInventory();
            return;
        }

        // Otherwise the first list entry with this material ID gets the new count, and any visible
        // slot holding that material is updated in place.
        for (int i = 0; i < materialsCollected.Count; i++)
        {
            if (materialsCollected[i] != null && materialsCollected[i].materialID == id)
            {
                materialsCollectedAmount[i] = amount;

                for (int j = 0; j < materialSlots.Count; j++)
                {
                    if (materialSlots[j].materialInfo != null && materialSlots[j].materialInfo.materialID == id)
                    {
                        materialSlots[j].UpdateAmount(amount);
                    }
                }

                break;
            }
        }
    }

    private void GiveMeALotOfMaterials()
    {
        for (int i = 0; i < materialDatabase.materials.Count; i++)
        {
            SaveStateManager.instance.SaveMaterialInfo(materialDatabase.materials[i].materialID, 10000);
        }
    }
}
