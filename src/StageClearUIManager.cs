/*
 * Builds the stage-clear summary. A stage-stats panel is parented into its holder, and the
 * collected materials are listed on pages of three rows. Each row shows the amount loaded from the
 * save state when UpdateUI runs, the amount earned, and their sum; gold gets the same treatment in
 * its own row. UpdateUI must run before any page turn, because it sorts the materials, records the
 * saved amounts and computes the page count those handlers read. The retry, exit and end buttons
 * play a confirm sound and hand off to StageManager.instance.
 */
using System.Collections.Generic;
using FMODUnity;
using TMPro;
using UnityEngine;

public class StageClearUIManager : MonoBehaviour
{
    public StageClearCollectedInfo goldCollectedInfo;
    public SoundEffectsManager soundEffectsManager;

    public List<StageClearCollectedInfo> collectedInfos = new List<StageClearCollectedInfo>();
    public TextMeshProUGUI pageNumberText;
    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;

    public GameObject stageStatsHolder;

    /// <summary>
    /// Rows per page, which is also the number of row widgets filled on a full page.
    /// </summary>
    private int amountPerPage = 3;
    private int pageAmount;
    private int currentPage;
    /// <summary>
    /// Saved amounts kept in the same order as collectedMaterials, captured in UpdateUI so that
    /// page turns reuse the same before-values.
    /// </summary>
    private List<int> previousMaterialAmounts = new List<int>();
    private List<CollectedMaterialInfo> collectedMaterials = new List<CollectedMaterialInfo>();

    /// <summary>
    /// Setting transform.parent keeps the world transform, so local position and scale are reset
    /// afterwards to put the panel at the holder's origin at unit size.
    /// </summary>
    public void AddStageStats(GameObject stageStats)
    {
        stageStats.transform.parent = stageStatsHolder.transform;
        stageStats.transform.localPosition = Vector3.zero;
        stageStats.transform.localScale = new Vector3(1f,1f,1f);
    }

    public void UpdateUI(List<CollectedMaterialInfo> _collectedMaterials, int goldCollected)
    {
        // Stores a reference to the caller's list, so the sort below also reorders that list.
        collectedMaterials = _collectedMaterials;

        // bool.CompareTo puts false before true, so non-field materials come first; List.Sort is
        // not stable, so order within each group is not guaranteed.
        collectedMaterials.Sort(delegate (CollectedMaterialInfo a, CollectedMaterialInfo b) { return a.materialInfo.isFieldMaterial.CompareTo(b.materialInfo.isFieldMaterial); });

        for (int i = 0; i < collectedMaterials.Count; i++)
        {
            previousMaterialAmounts.Add(SaveStateManager.instance.LoadMaterialAmount(collectedMaterials[i].materialInfo.materialID));
        }
        
        // Ceiling division: 7 materials give (7 + 2) / 3 = 3 pages, 6 give 2, and 0 give 0.
        pageAmount = (collectedMaterials.Count + amountPerPage - 1) / amountPerPage;

        // With more than one page, the first page is full, so all three rows are filled and both
        // arrow buttons are shown.
        if(pageAmount > 1)
        {
            currentPage = 0;
            for(int i = 0; i < amountPerPage; i++)
            {
                int previousMaterialAmount = previousMaterialAmounts[i + (currentPage * amountPerPage)];
                int newMaterialAmount = previousMaterialAmount + collectedMaterials[i + (currentPage * amountPerPage)].amount;
                
                collectedInfos[i].gameObject.SetActive(true);
                
                collectedInfos[i].UpdateText(previousMaterialAmount.ToString(), collectedMaterials[i + (currentPage * amountPerPage)].amount.ToString(), newMaterialAmount.ToString());
                collectedInfos[i].UpdateImage(collectedMaterials[i + (currentPage * amountPerPage)].materialInfo.materialUIImage);
            }

            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
        else
        {
            // With one page or none, one row is filled per material, the unused rows are hidden,
            // and the page arrows and number are cleared.
            currentPage = 0;
            for (int i = 0; i < collectedMaterials.Count; i++)
            {
                int previousMaterialAmount = previousMaterialAmounts[i + (currentPage * amountPerPage)];
                int newMaterialAmount = previousMaterialAmount + collectedMaterials[i].amount;
                
                collectedInfos[i].gameObject.SetActive(true);
                
                collectedInfos[i].UpdateText(previousMaterialAmount.ToString(), collectedMaterials[i].amount.ToString(), newMaterialAmount.ToString());
                collectedInfos[i].UpdateImage(collectedMaterials[i].materialInfo.materialUIImage);
            }

            for (int j = collectedMaterials.Count; j < collectedInfos.Count; j++)
            {
                collectedInfos[j].gameObject.SetActive(false);
            }

            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);

            pageNumberText.text = "";
        }

        // For gold, the before-value is GameplayManager's current amount; the sum is only
        // displayed and is not stored here.
        int currentGoldAmount = GameplayManager.instance.GetGoldAmount();
        int newGoldAmount = currentGoldAmount + goldCollected;

        goldCollectedInfo.UpdateText(currentGoldAmount.ToString(), goldCollected.ToString(), newGoldAmount.ToString());
    }

    /// <summary>
    /// Moves forward one page and redraws. At or past the last page it clamps to the last index,
    /// fills only the remaining materials and hides the other rows. Example: 7 materials on 3
    /// pages, going from page 1 to page 2 shows 7 - 2*3 = 1 row and hides rows 1 and 2.
    /// </summary>
    public void TurnPageRight()
    {
        if(pageAmount <= 1)
        {
            return;
        }

        currentPage++;
        if(currentPage >= pageAmount - 1)
        {
            currentPage = pageAmount - 1;

            for(int i = 0; i < collectedMaterials.Count - (currentPage * amountPerPage); i++)
            {
                int previousMaterialAmount = previousMaterialAmounts[i + (currentPage * amountPerPage)];
                int newMaterialAmount = previousMaterialAmount + collectedMaterials[i + (currentPage * amountPerPage)].amount;
                
                collectedInfos[i].gameObject.SetActive(true);
                
                collectedInfos[i].UpdateText(previousMaterialAmount.ToString(), collectedMaterials[i + (currentPage * amountPerPage)].amount.ToString(), newMaterialAmount.ToString());
                collectedInfos[i].UpdateImage(collectedMaterials[i + (currentPage * amountPerPage)].materialInfo.materialUIImage);
            }

            for(int i = collectedMaterials.Count - (currentPage * amountPerPage); i < collectedInfos.Count; i++)
            {
                collectedInfos[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Pages before the last are full, so all three rows are filled; the literal 3 matches
            // amountPerPage.
            for (int i = 0; i < 3; i++)
            {
                int previousMaterialAmount = previousMaterialAmounts[i + (currentPage * amountPerPage)];
                int newMaterialAmount = previousMaterialAmount + collectedMaterials[i + (currentPage * amountPerPage)].amount;
                
                collectedInfos[i].gameObject.SetActive(true);
                
                collectedInfos[i].UpdateText(previousMaterialAmount.ToString(), collectedMaterials[i + (currentPage * amountPerPage)].amount.ToString(), newMaterialAmount.ToString());
                collectedInfos[i].UpdateImage(collectedMaterials[i + (currentPage * amountPerPage)].materialInfo.materialUIImage);
            }
        }

        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    /// <summary>
    /// Moves back one page, clamped at 0, and refills all three rows, turning back on any rows the
    /// last page hid; every page before the last is full, so three rows always have data.
    /// </summary>
    public void TurnPageLeft()
    {
        if(pageAmount <= 1)
        {
            return;
        }
        
        currentPage--;
        if(currentPage < 0)
        {
            currentPage = 0;
        }
        
        for (int i = 0; i < 3; i++)
        {
            int previousMaterialAmount = previousMaterialAmounts[i + (currentPage * amountPerPage)];
            int newMaterialAmount = previousMaterialAmount + collectedMaterials[i + (currentPage * amountPerPage)].amount;
            
            collectedInfos[i].gameObject.SetActive(true);
            
            collectedInfos[i].UpdateText(previousMaterialAmount.ToString(), collectedMaterials[i + (currentPage * amountPerPage)].amount.ToString(), newMaterialAmount.ToString());
            collectedInfos[i].UpdateImage(collectedMaterials[i + (currentPage * amountPerPage)].materialInfo.materialUIImage);
        }

        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    /// <summary>
    /// The three stage-end buttons follow one pattern: a confirm sound, then a call to the matching
    /// StageManager method.
    /// </summary>
    public void RetryStage()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        StageManager.instance.RetryStage();
    }

    public void ExitStage()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        StageManager.instance.ExitStage();
    }

    public void EndStage()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        StageManager.instance.EndStage();
    }

    /// <summary>
    /// Each field material found at index i is carried to the end of the list by adjacent swaps,
    /// which shifts the entries after it down one place.
    /// </summary>
    protected void OrganizeMaterials()
    {
        for(int i = 0; i < collectedMaterials.Count - 1; i++)
        {
            if(collectedMaterials[i].materialInfo.isFieldMaterial == true)
            {
                for(int j = i; j < collectedMaterials.Count - 1; j ++)
                {
                    CollectedMaterialInfo aux = collectedMaterials[j];

                    collectedMaterials[j] = collectedMaterials[j + 1];
                    collectedMaterials[j + 1] = aux;
                }
            }
        }
    }
}
