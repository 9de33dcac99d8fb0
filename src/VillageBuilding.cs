/*
 * Represents one clickable village building that loads its level from the save at start. It
 * forwards pointer hover, click and exit to VillageManager, and on upgrade raises, saves and
 * animates its level. Subclasses can override animation setup, level loading, click handling,
 * sub-menu lookup and tutorial checks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VillageBuilding : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    public VillageManager villageManager;
    public BuildingNavigationHelper navigationHelper;
    public Transform selectorPosition;
    public ConstructionEffect constructionEffect;
    public Transform cameraFocalPoint;
    public BuildingSubMenu buildingSubMenu;
    public Animator animator;

    public BuildingInfo buildingInfo;
    public int buildingIndex;
    public int currentBuildingLevel;

    public bool cannotBeSelected;
    public bool isUnavailable;
    public bool doesNotUpgrade;

    void Start()
    {
        LoadLevel();
        DefineAnimation();
    }

    public virtual void DefineAnimation()
    {

    }

    public virtual void LoadLevel()
    {
        currentBuildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingInfo.buildingType);
        // A loaded level of -1 is used as level 0.
        if (currentBuildingLevel == -1)
        {
            currentBuildingLevel = 0;
        }
        // The achievement check runs with the loaded level on every load, not only on upgrade.
        SteamStatsManager.instance.EarnUpgradeBuildingAchievement(currentBuildingLevel);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        villageManager.PlayHoverSound();
        // Hover selects the building by buildingIndex; pointer exit clears the selection.
        villageManager.SetSelectedBuilding(buildingIndex);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        villageManager.ShowBuildingUpgradeUI(false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        villageManager.RemoveSelection();
    }

    public virtual void StartBuildUpgrade()
    {
        constructionEffect.gameObject.SetActive(true);
    }

    public virtual void UpgradeBuilding()
    {
        currentBuildingLevel++;
        // Plays the animator state named after the new level, e.g. level 2 plays "Level2", so each
        // reachable level needs a matching state.
        animator.Play("Level" + currentBuildingLevel.ToString());
        SaveStateManager.instance.SaveBuildingLevel(buildingInfo.buildingType, currentBuildingLevel);
        SteamStatsManager.instance.EarnUpgradeBuildingAchievement(currentBuildingLevel);
    }

    public virtual void UpgradeAnimationFinished()
    {
        villageManager.UpgradeFinished();
    }

    public virtual BuildingSubMenu GetBuildingSubMenu()
    {
        return buildingSubMenu;
    }

    public virtual void CheckTutorials()
    {

    }
}
