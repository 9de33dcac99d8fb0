using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>Holds information related to the new elixir UI</summary>
public class NewElixirMenu : MonoBehaviour
{
    /// <summary>Holds information related to the elixir name to be transformed</summary>
    public TextMeshProUGUI elixirName;
    
    /// <summary>Holds information related to the elixir materials needed to be transformed</summary>
    public List<BuildingUpgradeMaterialHolder> upgradeMaterialHolders = new List<BuildingUpgradeMaterialHolder>();

    /// <summary>Holds information related to the new skills the elixir will unlock</summary>
    public GameObject elixirSkillsHolder;

    /// <summary>Holds information related to the composition elixir created</summary>
    public TextMeshProUGUI alreadyCreatedElixirName;

    /// <summary>Holds information related to the new skills the elixir created unlocked</summary>
    public GameObject alreadyCreatedElixirSkillsHolder;

    /// <summary>Holds animations information regarding the UI</summary>
    public Animator animator;


    /// <summary>
    /// The skills panel instantiated for the elixir shown last; it is replaced on each ShowUI.
    /// </summary>
    private GameObject elixirSkillsInfo;

    /// <summary>UI button to concoct the materials</summary>
    public GameObject concoctButton;
    
    /// <summary>
    /// Must be set through DefineVillageUIManager before ShowUI, which reads its skills tooltip.
    /// </summary>
    private VillageUIManager villageUIManager;

    /// <summary>Define the active village ui manager</summary>
    /// <param name="manager">The active <see cref="VillageUIManager"/></param>
    public void DefineVillageUIManager(VillageUIManager manager){
        villageUIManager = manager;
    }

    /// <summary>Shows the new elixir creation menu</summary>
    /// <param name="elixirInfo">The new elixir info to be shown</param>
    /// <param name="isNewElixir">If the elixir haven't been gathered from the ingredients already</param>
    public void ShowUI(Elixir elixirInfo, bool isNewElixir){

        //shows the new elixir information
        if(isNewElixir){

            // The title is shown in the new-elixir layout and hidden in the already-created one.
            elixirName.gameObject.SetActive(true);
            concoctButton.SetActive(true);


            elixirName.text = elixirInfo.elixirName.GetLocalizedString();

            // One holder per required material; the list must have at least as many holders as the
            // elixir needs materials.
            for(int i = 0; i < elixirInfo.materialsNeededToConcoct.Count; i++){
                upgradeMaterialHolders[i].gameObject.SetActive(true);
                upgradeMaterialHolders[i].materialImage.sprite = elixirInfo.materialsNeededToConcoct[i].materialInfo.materialUIImage;

                int materialID = elixirInfo.materialsNeededToConcoct[i].materialInfo.materialID;

                // Shown as owned over required, such as "3/5", read fresh from the save each time.
                upgradeMaterialHolders[i].amountText.text = SaveStateManager.instance.LoadMaterialAmount(materialID).ToString() + "/" + elixirInfo.materialsNeededToConcoct[i].amount.ToString();
            }

            // Holders beyond the required materials are hidden so those left over from a previous
            // elixir do not show.
            for(int i = elixirInfo.materialsNeededToConcoct.Count; i < upgradeMaterialHolders.Count; i++){
                upgradeMaterialHolders[i].gameObject.SetActive(false);
            }

            // The old skills panel is destroyed before a new one is made so panels do not stack in
            // the holder.
            if(elixirSkillsInfo != null){
                Destroy(elixirSkillsInfo);
                elixirSkillsInfo = null;

                elixirSkillsInfo = Instantiate(elixirInfo.elixirSkillsPrefab, elixirSkillsHolder.transform);
                elixirSkillsInfo.GetComponent<ElixirSkillInfoManager>().InitializeElixirSkillInfoManager(this.villageUIManager.elixirSkillsTooltip);
            }else{
                elixirSkillsInfo = Instantiate(elixirInfo.elixirSkillsPrefab, elixirSkillsHolder.transform);
                elixirSkillsInfo.GetComponent<ElixirSkillInfoManager>().InitializeElixirSkillInfoManager(this.villageUIManager.elixirSkillsTooltip);
            }

            

        }else{

            elixirName.gameObject.SetActive(false);
            // An already-created elixir cannot be concocted again, so its button is hidden.
            concoctButton.SetActive(false);

            alreadyCreatedElixirName.text = elixirInfo.elixirName.GetLocalizedString();

            // The already-created layout shows no material requirements.
            for(int i = 0; i < upgradeMaterialHolders.Count; i++){
                upgradeMaterialHolders[i].gameObject.SetActive(false);
            }

            if(elixirSkillsInfo != null){
                Destroy(elixirSkillsInfo);
                elixirSkillsInfo = null;

                // The skills go into the already-created holder instead of the new-elixir one.
                elixirSkillsInfo = Instantiate(elixirInfo.elixirSkillsPrefab, alreadyCreatedElixirSkillsHolder.transform);
                elixirSkillsInfo.GetComponent<ElixirSkillInfoManager>().InitializeElixirSkillInfoManager(this.villageUIManager.elixirSkillsTooltip);
            }else{
                elixirSkillsInfo = Instantiate(elixirInfo.elixirSkillsPrefab, alreadyCreatedElixirSkillsHolder.transform);
                elixirSkillsInfo.GetComponent<ElixirSkillInfoManager>().InitializeElixirSkillInfoManager(this.villageUIManager.elixirSkillsTooltip);
            }
            

        }
        
        animator.Play("Show");

        
    }

    /// <summary>Hides the new elixir creation menu</summary>
    /// <param name="hideInstantly">Sets the UI without the closing animation</param>
    public void HideUI(bool hideInstantly = false)
    {
        if(hideInstantly){
            // Starting the Hide state at normalized time 1 jumps straight to its final frame,
            // skipping the animation.
            animator.Play("Hide", 0 , 1f);
        }else{
            animator.Play("Hide");
        }
    }

    
}
