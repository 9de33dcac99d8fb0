/*
 * Single entry point the village uses for its HUD. It forwards calls to the building upgrade
 * panel, the material inventory, the notification panel and the material tooltip, and it writes
 * the gold amount text. Apart from isBuildingUpgradeOpen it keeps no state, and at start it only
 * turns on the black bars.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;
using Steamworks;

public class VillageUIManager : MonoBehaviour
{
    public List<Image> blackBars = new List<Image>();

    public BuildingUpgradeUI buildingUpgradeUI;

    public TextMeshProUGUI goldAmountText;

    public VillageMaterialInventory materialInventory;

    public MaterialTooltip materialTooltip;

    public MaterialTooltip elixirSkillsTooltip;

    public MailSystemUIManager mailSystemUI;

    public NotificationPanel notificationPanel;

    public bool isBuildingUpgradeOpen;

    private void Start()
    {
        // Every black bar image is enabled at start, whatever its state in the scene.
        foreach (Image blackBar in blackBars)
        {
            blackBar.enabled = true;
        }
    }

    public void ShowBuildingUpgradeUI(BuildingInfo buildingInfo, int currentBuildingLevel)
    {
        buildingUpgradeUI.ShowUI(buildingInfo, currentBuildingLevel);
    }

    public void ToggleBuildingUpgradeUIOutOfContextOverlay(bool isActive)
    {
        buildingUpgradeUI.ToggleOutOfContextOverlay(isActive);
    }

    public void ToggleBuildingLevelList()
    {
        buildingUpgradeUI.ToggleBuildingLevelList();
    }

    public void HideBuildingUpgradeUI()
    {
        buildingUpgradeUI.HideUI();
    }

    public void UpdateGoldAmount(int amount)
    {
        goldAmountText.text = amount.ToString();
    }

    /// <summary>
    /// Fills the inventory from saved data and lays out its first page.
    /// </summary>
    public void InitializeInventory()
    {
        materialInventory.InitializeInventory();
    }

    /// <summary>
    /// A zero amount makes the inventory reload from the save instead of updating one entry.
    /// </summary>
    public void UpdateMaterialAmount(int id, int amount)
    {
        materialInventory.UpdateMaterialAmount(id, amount);
    }

    public void AddNewMaterial(MaterialInfo materialInfo, int amount)
    {
        materialInventory.AddMaterial(materialInfo, amount);
    }

    public void ShowNotification(string text, bool isNegative)
    {
        notificationPanel.ShowNotification(text, isNegative);
    }

    /// <summary>
    /// The text is set before the tooltip is shown, and the tooltip is then moved to the given
    /// position; the name comes from the material's localized string.
    /// </summary>
    public void ShowMaterialTooltip(MaterialInfo materialInfo, Vector3 tooltipPosition)
    {
        materialTooltip.UpdateTooltip(materialInfo.localizedMaterialName.GetLocalizedString(), materialInfo.GetMaterialDescription());
        materialTooltip.ShowTooltip();
        materialTooltip.transform.position = tooltipPosition;
    }

    public void HideMaterialTooltip()
    {
        materialTooltip.HideTooltip();
    }

    /// <summary>
    /// Same flow with caller-supplied text, using the same tooltip object that material tooltips
    /// use.
    /// </summary>
    public void ShowTooltip(string name, string description, Vector3 tooltipPosition)
    {
        materialTooltip.UpdateTooltip(name, description);
        materialTooltip.ShowTooltip();
        materialTooltip.transform.position = tooltipPosition;
    }
}
