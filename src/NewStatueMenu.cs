/*
 * Shows the carving panel for a locked statue, with its name, its description and each required
 * material with owned and needed counts, then animates the panel in. HideUI animates it out.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewStatueMenu : MonoBehaviour
{
    public TextMeshProUGUI statueName;
    public TextMeshProUGUI statueDescription;

    public List<BuildingUpgradeMaterialHolder> upgradeMaterialHolders = new List<BuildingUpgradeMaterialHolder>();

    public Animator animator;

    public void ShowUI(BlessingStatue statueInfo)
    {
        statueName.text = statueInfo.localizedStatueName.GetLocalizedString();
        statueDescription.text = statueInfo.localizedStatueDescription.GetLocalizedString();

        // Needs one holder per required material, so the holder list must be at least as long as
        // materialsNeededToCarve. Each amount reads owned/needed, for example 3/5.
        for (int i = 0; i < statueInfo.materialsNeededToCarve.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(true);
            upgradeMaterialHolders[i].materialImage.sprite = statueInfo.materialsNeededToCarve[i].materialInfo.materialUIImage;
            int materialID = statueInfo.materialsNeededToCarve[i].materialInfo.materialID;
            upgradeMaterialHolders[i].amountText.text = SaveStateManager.instance.LoadMaterialAmount(materialID).ToString() + "/" + statueInfo.materialsNeededToCarve[i].amount.ToString();
        }
        // Holders beyond the material count are hidden.
        for (int i = statueInfo.materialsNeededToCarve.Count; i < upgradeMaterialHolders.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(false);
        }

        animator.Play("Show");
    }

    public void HideUI(bool hideInstantly = false)
    {
        if(hideInstantly)
        {
            // Starts Hide on layer 0 at normalized time 1, so the final frame shows at once.
            animator.Play("Hide", 0, 1);
        }
        else
        {
            animator.Play("Hide");
        }
    }
}
