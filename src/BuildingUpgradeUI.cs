/*
 * Shows a building's current level, its effects, its next-level effect, its upgrade cost and the
 * materials it needs. All of this is read from one entry of the building's levelInfo. It also
 * drives a nested level list through levelListManager, and tracks whether that list is open in
 * isLevelListOpen. HideUI closes the list first, and the out-of-context overlay is sent to
 * whichever panel is on top. Visibility is animated with the "Hidden", "Show" and "Hide" states,
 * and closeRaycast is enabled by FinishedOpeningUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuildingUpgradeUI : MonoBehaviour
{
    public BuildingLevelListManager levelListManager;
    public TextMeshProUGUI buildingName;
    public TextMeshProUGUI buildingLevel;
    public TextMeshProUGUI buildingEffect1;
    public TextMeshProUGUI buildingEffect2;
    public TextMeshProUGUI buildingEffect3;
    public TextMeshProUGUI nextLevelBuildingEffect;
    public TextMeshProUGUI upgradeCostText;
    public Animator animator;
    public List<BuildingUpgradeMaterialHolder> upgradeMaterialHolders = new List<BuildingUpgradeMaterialHolder>();
    public GameObject lockedOverlay;
    public GameObject outOfContextOverlay;
    public GameObject closeRaycast;

    /// <summary>
    /// True between OpenLevelList and CloseLevelList. It decides which overlay
    /// ToggleOutOfContextOverlay affects, and whether HideUI must close the list.
    /// </summary>
    private bool isLevelListOpen;

    void Start()
    {
        // The panel starts in the hidden animation state until ShowUI plays "Show".
        animator.Play("Hidden");
    }

    /// <summary>
    /// currentBuildingLevel is used directly as an index into levelInfo, so it must be within
    /// 0..levelInfo.Count-1. Every label describes that entry, including the next-level effect and
    /// the cost of moving past it.
    /// </summary>
    public void ShowUI( BuildingInfo buildingInfo, int currentBuildingLevel)
    {
        buildingName.text = buildingInfo.buildingNameLocalizedString.GetLocalizedString();
        buildingLevel.text = currentBuildingLevel.ToString();
        buildingEffect1.text = buildingInfo.levelInfo[currentBuildingLevel].levelEffectLocalizedText1.GetLocalizedString() + " " + buildingInfo.levelInfo[currentBuildingLevel].levelEffectValue1;
        buildingEffect2.text = buildingInfo.levelInfo[currentBuildingLevel].levelEffectLocalizedText2.GetLocalizedString() + " " + buildingInfo.levelInfo[currentBuildingLevel].levelEffectValue2;
        buildingEffect3.text = buildingInfo.levelInfo[currentBuildingLevel].levelEffectLocalizedText3.GetLocalizedString() + " " + buildingInfo.levelInfo[currentBuildingLevel].levelEffectValue3;
        nextLevelBuildingEffect.text = buildingInfo.levelInfo[currentBuildingLevel].nextLevelEffectLocalizedText.GetLocalizedString() + " " + buildingInfo.levelInfo[currentBuildingLevel].nextLevelEffectValue;

        upgradeCostText.text = buildingInfo.levelInfo[currentBuildingLevel].nextLevelUpgradeCost.ToString();

        // Fills one holder per required material as "owned/required", using the saved amount, for
        // example "3/5". There must be at least as many holders as materials, or the indexing
        // throws.
        for (int i = 0; i < buildingInfo.levelInfo[currentBuildingLevel].materialsForLevelUp.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(true);
            upgradeMaterialHolders[i].materialImage.sprite = buildingInfo.levelInfo[currentBuildingLevel].materialsForLevelUp[i].materialInfo.materialUIImage;
            int materialID = buildingInfo.levelInfo[currentBuildingLevel].materialsForLevelUp[i].materialInfo.materialID;
            upgradeMaterialHolders[i].amountText.text = SaveStateManager.instance.LoadMaterialAmount(materialID).ToString() + "/" + buildingInfo.levelInfo[currentBuildingLevel].materialsForLevelUp[i].amount.ToString();
        }
        // Hides the holders left over. With 2 materials and 4 holders, holders 0–1 stay shown and
        // 2–3 are hidden.
        for (int i = buildingInfo.levelInfo[currentBuildingLevel].materialsForLevelUp.Count; i < upgradeMaterialHolders.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(false);
        }

        if (buildingInfo.isLocked)
        {
            lockedOverlay.SetActive(true);
        }
        else
        {
            lockedOverlay.SetActive(false);
        }

        // Rebuilds the level list on every ShowUI so that it matches this building and level.
        levelListManager.ConfigureLevelList(buildingInfo.buildingNameLocalizedString.GetLocalizedString(), buildingInfo.levelInfo, currentBuildingLevel);

        animator.Play("Show");
    }

    public void FinishedOpeningUI()
    {
        // Enables closeRaycast only after opening has finished. HideUI disables it again.
        closeRaycast.SetActive(true);
    }

    public void HideUI()
    {
        // Closes the nested list first so that the flag and the list do not stay open behind a
        // hidden panel.
        if (isLevelListOpen)
        {
            CloseLevelList();
        }
        closeRaycast.SetActive(false);
        animator.Play("Hide");
    }

    public void ToggleOutOfContextOverlay(bool isActive)
    {
        // The overlay goes on the level list while it is open, otherwise on this panel. Only one
        // of the two changes per call.
        if(isLevelListOpen)
        {
            levelListManager.outOfContextOverlay.SetActive(isActive);
        }
        else
        {
            outOfContextOverlay.SetActive(isActive);
        }
    }

    public void ToggleBuildingLevelList()
    {
        if (isLevelListOpen)
        {
            CloseLevelList();
        }
        else
        {
            OpenLevelList();
        }
    }

    public void OpenLevelList()
    {
        isLevelListOpen = true;
        levelListManager.OpenLevelList();
    }

    public void CloseLevelList()
    {
        isLevelListOpen = false;
        levelListManager.CloseLevelList();

    }
}
