/*
 * Holds the per-level display data for a building and drives the scrollable level list panel.
 * Start gathers the cell components under contentHolder. ConfigureLevelList fills one cell per
 * level entry and hides the rest. OpenLevelList and CloseLevelList only play the panel's Show and
 * Hide animations. Start must have run before ConfigureLevelList, since ConfigureLevelList indexes
 * into the gathered cells.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BuildingLevelInfo
{
    public int levelNumber;

    public string levelEffect1;
    public string levelEffect2;
    public string levelEffect3;
    public string nextLevelEffect;

    public string levelEffectValue1;
    public string levelEffectValue2; 
    public string levelEffectValue3; 
    public string nextLevelEffectValue;

    public UnityEngine.Localization.LocalizedString levelEffectLocalizedText1 = new UnityEngine.Localization.LocalizedString("Buildings", "Buildings_NoEffect");
    public UnityEngine.Localization.LocalizedString levelEffectLocalizedText2 = new UnityEngine.Localization.LocalizedString("Buildings", "Buildings_NoEffect");
    public UnityEngine.Localization.LocalizedString levelEffectLocalizedText3 = new UnityEngine.Localization.LocalizedString("Buildings", "Buildings_NoEffect");
    /// <summary>
    /// Unlike the three effect texts, this field has no default, and ConfigureLevelList reads it
    /// for every entry, so each entry shown must have it set.
    /// </summary>
    public UnityEngine.Localization.LocalizedString nextLevelEffectLocalizedText;

    public List<UpgradeMaterialInfo> materialsForLevelUp = new List<UpgradeMaterialInfo>();

    public int nextLevelUpgradeCost;
}

[System.Serializable]
public class UpgradeMaterialInfo
{
    public MaterialInfo materialInfo;
    public int amount;
}

public class BuildingLevelListManager : MonoBehaviour
{
    public TextMeshProUGUI buildingName;
    public List<BuildingLevelInfoCell> levelInfoCells = new List<BuildingLevelInfoCell>();
    public ScrollRect scrollRect;
    public Transform contentHolder;
    public Animator animator;
    public GameObject outOfContextOverlay;

    private void Start()
    {
        // Called without includeInactive, so cells that are already inactive at this point are not
        // found and never added.
        var cells = contentHolder.GetComponentsInChildren<BuildingLevelInfoCell>();

        for (int i = 0; i < cells.Length; i++)
        {
            levelInfoCells.Add(cells[i]);
        }
    }

    public void ConfigureLevelList(string _buildingName, List<BuildingLevelInfo> buildingLevelInfo, int buildingCurrentLevel)
    {
        buildingName.text = _buildingName;

        // Needs at least as many gathered cells as entries. Cell i shows level i+1; with
        // buildingCurrentLevel 3, levels 1 to 3 are drawn unlocked and level 4 onward locked.
        for (int i = 0; i < buildingLevelInfo.Count; i++)
        {
            levelInfoCells[i].gameObject.SetActive(true);
            levelInfoCells[i].DefineValues((i + 1).ToString(), buildingLevelInfo[i].nextLevelEffectLocalizedText.GetLocalizedString() + " " + buildingLevelInfo[i].nextLevelEffectValue);

            if(i < buildingCurrentLevel)
            {
                levelInfoCells[i].ToggleLockedColor(false);
            }
            else
            {
                levelInfoCells[i].ToggleLockedColor(true);
            }
        }

        // Cells past the entry count are hidden so that leftovers from a building with more levels
        // don't stay visible.
        for (int i = buildingLevelInfo.Count; i < levelInfoCells.Count; i++)
        {
            levelInfoCells[i].gameObject.SetActive(false);
        }

        // 1 is the top of a vertical ScrollRect, so the list reopens at level 1.
        scrollRect.verticalNormalizedPosition = 1;
    }

    public void OpenLevelList()
    {
        animator.Play("Show");
    }

    public void CloseLevelList()
    {
        animator.Play("Hide");
    }
}
