/*
 * Shows the materials needed for a skill point, each as the player's saved amount against the
 * required amount, and shows or hides the panel through an Animator. ShowUI fills the rows and
 * then plays "Show". UpdateMaterialInfo can also be called alone to refresh rows on an open panel.
 * HideUI plays "Hide", either animated or jumped to its end. FinishedHiding deactivates the whole
 * object.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewSkillPointMenu : MonoBehaviour
{
    public Animator animator;

    public GameObject currentMaxLevelText, upgradeButton;

    public List<BuildingUpgradeMaterialHolder> upgradeMaterialHolders = new List<BuildingUpgradeMaterialHolder>();

    public void ShowUI(List<UpgradeMaterialInfo> materialsForSkillPoint, bool isAtMaxLevel)
    {
        UpdateMaterialInfo(materialsForSkillPoint, isAtMaxLevel);

        animator.Play("Show");
    }

    public void UpdateMaterialInfo(List<UpgradeMaterialInfo> materialsForSkillPoint, bool isAtMaxLevel)
    {
        // Each requirement fills the holder at the same index, so upgradeMaterialHolders needs at
        // least as many entries as materialsForSkillPoint, or the indexing throws.
        for (int i = 0; i < materialsForSkillPoint.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(true);

            upgradeMaterialHolders[i].materialImage.sprite = materialsForSkillPoint[i].materialInfo.materialUIImage;

            int materialID = materialsForSkillPoint[i].materialInfo.materialID;
            // Reads owned over required, e.g. 3 owned of 5 needed shows "3/5"; the owned count is
            // loaded from the save by material ID.
            upgradeMaterialHolders[i].amountText.text = SaveStateManager.instance.LoadMaterialAmount(materialID).ToString()
            + "/" + materialsForSkillPoint[i].amount.ToString();
        }

        // Holders past the last requirement are hidden so rows from an earlier, longer list don't
        // stay visible; an empty list hides every holder.
        for (int i = materialsForSkillPoint.Count; i < upgradeMaterialHolders.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(false);
        }

        // Exactly one of the two objects is active: the max-level text at max level, the upgrade
        // button otherwise.
        if (isAtMaxLevel)
        {
            currentMaxLevelText.SetActive(true);
            upgradeButton.SetActive(false);
        }
        else
        {
            currentMaxLevelText.SetActive(false);
            upgradeButton.SetActive(true);
        }
    }

    public void HideUI(bool hideInstantly = false)
    {
        if (hideInstantly)
        {
            // Playing "Hide" on layer 0 at normalized time 1 starts at its final frame, so the
            // panel hides without a visible transition.
            animator.Play("Hide", 0, 1f);
        }
        else
        {
            animator.Play("Hide");
        }
    }

    public void FinishedHiding()
    {
        gameObject.SetActive(false);
    }
}
