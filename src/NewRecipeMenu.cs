/*
 * Fills and animates the panel that shows a locked recipe's name, description and cooking cost.
 * ShowUI writes one holder per required material as stock over needed amount, such as 2/5, and
 * hides the spare holders; there must be at least as many holders as materials. HideUI plays the
 * Hide animation from its start or at its end.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class NewRecipeMenu : MonoBehaviour
{
    public TextMeshProUGUI recipeName;
    public TextMeshProUGUI recipeDescription;
    public List<BuildingUpgradeMaterialHolder> upgradeMaterialHolders = new List<BuildingUpgradeMaterialHolder>();
    public Animator animator;

    public void ShowUI(FoodRecipe recipeInfo)
    {
        recipeName.text = recipeInfo.localizedRecipeName.GetLocalizedString();
        recipeDescription.text = recipeInfo.localizedRecipeDescription.GetLocalizedString();

        for (int i = 0; i < recipeInfo.materialsNeededToCook.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(true);

            upgradeMaterialHolders[i].materialImage.sprite = recipeInfo.materialsNeededToCook[i].materialInfo.materialUIImage;

            int materialID = recipeInfo.materialsNeededToCook[i].materialInfo.materialID;
            upgradeMaterialHolders[i].amountText.text = SaveStateManager.instance.LoadMaterialAmount(materialID).ToString()
                + '/' + recipeInfo.materialsNeededToCook[i].amount.ToString();
        }
        for (int i = recipeInfo.materialsNeededToCook.Count; i < upgradeMaterialHolders.Count; i++)
        {
            upgradeMaterialHolders[i].gameObject.SetActive(false);
        }

        animator.Play("Show");
    }

    public void HideUI(bool hideInstantly = false)
    {
        if(hideInstantly)
        {
            // Normalized time 1 starts Hide at its final frame, so the panel disappears with no
            // visible transition.
            animator.Play("Hide", 0, 1f);
        }
        else
        {
            animator.Play("Hide");
        }
    }
}
