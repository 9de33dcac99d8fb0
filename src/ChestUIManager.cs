/*
 * Shows a chest reward panel in one of five variants: skill, material, end-of-stage, overworld
 * material or mimic. Each Show method activates the object, fills the gold, material or skill
 * views, grants the rewards, sets the animator float "chestType" and restarts the "Show" state
 * from its start. The methods in the Animation Functions region then move the sequence on.
 * RevealGoldAmount writes the stored gold, FinishShowing unlocks HideUI, and FinishHiding tears
 * the panel down. FinishHiding then notifies either the player and gameplay UI or the stage
 * selection screen, and can start the stage end.
 */
using Cinemachine.PostFX;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ChestUIManager : MonoBehaviour
{
    /// <summary>
    /// Its "chestType" float picks the variant: 0 for skill, 1 for material and overworld chests, 2
    /// for an area boss stage end, 3 for other stage ends and 4 for the mimic.
    /// </summary>
    public Animator animator;    
    public TextMeshProUGUI goldText;
    public GameObject skillInfoPanel;
    public ChestSkillHolder skillHolder;
    /// <summary>
    /// Slots are filled by index, so the list needs at least as many entries as any materials list
    /// passed in, or the indexing throws.
    /// </summary>
    public List<ChestMaterialHolder> materialHolders = new List<ChestMaterialHolder>();
    public TextMeshProUGUI skillName;
    public TextMeshProUGUI skillDescription;
    public SkillTreeInfoUIHolder skillTreeInfoHolder;
    public GameObject newRecipeText;
    public GameObject newSculptureDesign;
    public GameObject goldParticle;

    private float timeToChangeMoney = 1.34f;

    private Character player;
    private MimicStage currentMimicStage;    
    /// <summary>
    /// Set true by every Show method and by HideUI, and cleared by FinishShowing or FinishHiding;
    /// while it is true, HideUI does nothing.
    /// </summary>
    private bool isOnAnimation;
    /// <summary>
    /// Stored when the chest opens, while the label shows "0"; RevealGoldAmount later writes this
    /// value into the label.
    /// </summary>
    private int currentGoldAmount;
    /// <summary>
    /// Set only by ShowEndOfStageChest and read in FinishHiding to start the stage end after the
    /// panel closes.
    /// </summary>
    private bool isEndOfStageChest;
    /// <summary>
    /// Chooses which listener FinishHiding notifies. ShowOverworldMaterialChest never assigns
    /// player, so overworld chests need this true, or FinishHiding would call into an unset player.
    /// </summary>
    public bool isOverworldChest;
    public StageSelectionManager stageSelectionManager;

    public void ShowSkillChestUI(CharacterSkill skillInfo, int goldAmount, Character character)
    {
        gameObject.SetActive(true);

        // With no skill, both the info panel and the skill holder are hidden, and only the gold
        // part of the chest is shown.
        if (skillInfo == null)
        {
            skillInfoPanel.SetActive(false);
            skillHolder.gameObject.SetActive(false);
        }
        else
        {            
            skillInfoPanel.SetActive(true);
            skillHolder.gameObject.SetActive(true);
            skillHolder.UpdateInfo(skillInfo);

            // The label is built from the holder after UpdateInfo; for example, a skill named
            // "Dash" at level 2 gives "Dash - Lv 2".
            skillName.text = skillHolder.GetSkillName() + " - Lv " + skillHolder.GetSkillLevel().ToString();
            skillDescription.text = skillHolder.GetSkillDescription();
            skillTreeInfoHolder.UpdateInfo(skillHolder.GetSkillTreeInfo());
        }

        // Unlike the other variants, this one only stores the gold for display and does not add it
        // to the player.
        currentGoldAmount = goldAmount;
        goldText.text = "0";

        player = character;

        isOnAnimation = true;
        animator.SetFloat("chestType", 0f);
        animator.Play("Show", 0, 0f);
    }

    public void ShowEndOfStageChest(Character character, bool isAreaBossStage)
    {
        gameObject.SetActive(true);
        player = character;

        // The rewards come from the stage's materialsForWinning list rather than from a parameter.
        List<CollectedMaterialInfo> materials = StageManager.instance.materialsForWinning;
       
        for (int i = 0; i < materials.Count; i++)
        {
            materialHolders[i].gameObject.SetActive(true);
            materialHolders[i].SetMaterial(materials[i].materialInfo.materialUIImage, materials[i].amount);
            // Recipe and Design entries are not added to the inventory. They are discovered
            // through their subtype and turn on a "new" banner. Every other material type raises
            // the player's stock by its amount.
            if(materials[i].materialInfo.materialType == MaterialType.Recipe)
            {
                newRecipeText.SetActive(true);
                (materials[i].materialInfo as CollectibleRecipe).DiscoverRecipe();
            }
            else if(materials[i].materialInfo.materialType == MaterialType.Design)
            {
                newSculptureDesign.SetActive(true);
                (materials[i].materialInfo as CollectibleDesign).DiscoverStatue();
            }
            else
            {
                player.IncreaseMaterialAmount(materials[i].materialInfo, materials[i].amount);
            }
            
        }

        // Holders past the last material are hidden; for example, 2 materials and 5 holders hide
        // holders 2, 3 and 4.
        for (int i = materials.Count; i < materialHolders.Count; i++)
        {
            materialHolders[i].gameObject.SetActive(false);
        }

        isEndOfStageChest = true;

        goldText.text = "0";
        currentGoldAmount = StageManager.instance.amountOfGoldForWinning;
        // The gold is credited at once, and only its display waits for RevealGoldAmount.
        player.IncreaseGoldAmount(currentGoldAmount, true);
        isOnAnimation = true;

        
        // An area boss stage plays chestType 2, and any other stage end plays 3.
        if(isAreaBossStage)
        {
            animator.SetFloat("chestType", 2f);
        }
        else
        {
            animator.SetFloat("chestType", 3f);
        }
        animator.Play("Show", 0, 0f);
    }

    public void ShowMaterialChest(Character character, int goldAmount, List<CollectedMaterialInfo> materials)
    {
        gameObject.SetActive(true);

        player = character;               

        for (int i = 0; i < materials.Count; i++)
        {
            materialHolders[i].gameObject.SetActive(true);
            materialHolders[i].SetMaterial(materials[i].materialInfo.materialUIImage, materials[i].amount);
            // Here every entry goes to the player's inventory, recipes and designs included, with
            // no discovery step.
            player.IncreaseMaterialAmount(materials[i].materialInfo, materials[i].amount);
        }

        for (int i = materials.Count;i <materialHolders.Count;i++)
        {
            materialHolders[i].gameObject.SetActive(false);
        }

        goldText.text = "0";
        currentGoldAmount = goldAmount;
        player.IncreaseGoldAmount(currentGoldAmount, true);
        isOnAnimation = true;

        animator.SetFloat("chestType", 1f);
        animator.Play("Show", 0, 0f);
    }

    public void ShowOverworldMaterialChest(int goldAmount, List<CollectedMaterialInfo> materials)
    {
        gameObject.SetActive(true);
       
        for (int i = 0; i < materials.Count; i++)
        {
            materialHolders[i].gameObject.SetActive(true);
            materialHolders[i].SetMaterial(materials[i].materialInfo.materialUIImage, materials[i].amount);

            if (materials[i].materialInfo.materialType == MaterialType.Recipe)
            {
                newRecipeText.SetActive(true);
                (materials[i].materialInfo as CollectibleRecipe).DiscoverRecipe();
            }
            else if (materials[i].materialInfo.materialType == MaterialType.Design)
            {
                newSculptureDesign.SetActive(true);
                (materials[i].materialInfo as CollectibleDesign).DiscoverStatue();
            }
            else
            {
                // With no Character here, the stock is updated in the save directly: read, add,
                // write back. For example, a saved 7 plus 3 found gives 10.
                int currentMaterialAmount = SaveStateManager.instance.LoadMaterialAmount(materials[i].materialInfo.materialID);
                currentMaterialAmount += materials[i].amount;
                SaveStateManager.instance.SaveMaterialInfo(materials[i].materialInfo.materialID, currentMaterialAmount);
            }
        }

        for (int i = materials.Count; i < materialHolders.Count; i++)
        {
            materialHolders[i].gameObject.SetActive(false);
        }

        goldText.text = "0";
        currentGoldAmount = goldAmount;
        // Gold goes through GameplayManager and is then saved, since no player object is involved
        // on this path.
        GameplayManager.instance.IncreaseGoldAmount(currentGoldAmount);
        SaveStateManager.instance.SaveGold();

        isOnAnimation = true;

        animator.SetFloat("chestType", 1f);
        animator.Play("Show", 0, 0f);
    }

    public void ShowMimicChest(MimicStage mimicStage)
    {
        gameObject.SetActive(true);

        // The stage is kept so StartMimicStage can enter it later. No gold or materials are set up
        // for this variant.
        currentMimicStage = mimicStage;

        goldText.text = "0";
        isOnAnimation = true;
        animator.SetFloat("chestType", 4f);
        animator.Play("Show", 0, 0f);        
    }

    #region Animation Functions

    public void StartMimicSound()
    {
        MenuMusicManager.instance.StartMimicEvent();
    }

    public void StartMimicStage()
    {
        // This needs ShowMimicChest to have run first, because currentMimicStage is only assigned
        // there.
        currentMimicStage.GoToStage();
    }

    public void RevealGoldAmount()
    {
        goldText.text = currentGoldAmount.ToString();

        ShowParticle();
    }

    public void ShowParticle()
    {
        goldParticle.SetActive(true);
    }

    public void HideUI()
    {
        // Hide requests are ignored until the Show animation reports FinishShowing. This keeps a
        // hide from cutting the opening short or restarting a running Hide.
        if(isOnAnimation)
        {
            return;
        }

        // Set before playing "Hide", so repeated HideUI calls are ignored until FinishHiding
        // clears it.
        isOnAnimation = true;
        animator.Play("Hide");
    }

    public void FinishShowing()
    {
        isOnAnimation = false;
    }

    public void FinishHiding()
    {
        // The particle and the lock are reset so that the next Show starts from a hidden particle
        // and an unlocked state.
        goldParticle.SetActive(false);
        isOnAnimation = false;
        gameObject.SetActive(false);

        // Chests opened in a stage report back to the player and the gameplay UI; overworld chests
        // report only to the stage selection manager.
        if (isOverworldChest == false)
        {
            player.FinishedChestCollection();
            GameplayUIManager.instance.ChestUIFinishedHiding();
        }
        else
        {
            stageSelectionManager.ChestClosed();
        }
        // The "new" banners are cleared so that they do not carry over into the next chest.
        newSculptureDesign.SetActive(false);
        newRecipeText.SetActive(false);        

        // The stage end starts only after the panel has fully hidden and the listeners have been
        // told.
        if (isEndOfStageChest)
        {
            StageManager.instance.StartStageEnd();
        }
    }

    private void TurnOffTheMusic()
    {
        MenuMusicManager.instance.StopMenuMusic();
    }


    #endregion
}
