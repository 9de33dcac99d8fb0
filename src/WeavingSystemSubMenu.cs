/*
 * Handles the weaving upgrade sub-menu. Initialising loads the saved weaving level into every slot
 * and selects the first. Spending a skill point raises the selected slot's level after paying its
 * materials from the save state. The menu can also run inside the character selection screen,
 * where notifications go to its own panel and the village material display is not updated.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeavingSystemSubMenu : ImprovingSystemSubMenu
{
    public override void InitializeSubMenu()
    {
        currentImprovementSystemLevel = SaveStateManager.instance.LoadWeavingSystemLevel();
        for (int i = 0; i < improvementSlots.Count; i++)
        {
            improvementSlots[i].Initialize(currentImprovementSystemLevel, villageUIManager.materialTooltip);
        }
        SelectSlot(0);
    }

    public override void OpenMenu()
    {
        // Inside character selection, the base opening is skipped.
        if (!isInsideCharacterSelectionScreen)
        {
            base.OpenMenu();
        }
    }

    public override void IncreaseSkillPoint()
    {
        if (isNewSkillPointMenuActive)
        {
            // A slot's level is capped by the limit for the current weaving system level.
            if (improvementSlots[currentIndex].GetCurrentLevel() >= maxLevelsPerSystemLevel[currentImprovementSystemLevel])
            {
                return;
            }

            List<UpgradeMaterialInfo> upgradeMaterialInfos = improvementSlots[currentIndex].GetMaterialsForLevelUp();
            // Every material is checked before any is spent, so a shortfall leaves all stocks
            // untouched. Needing 5 of a material while holding 3 shows the notification and
            // returns.
            for (int i = 0; i < upgradeMaterialInfos.Count; i++)
            {
                if (SaveStateManager.instance.LoadMaterialAmount(upgradeMaterialInfos[i].materialInfo.materialID) < upgradeMaterialInfos[i].amount)
                {
                    if (isInsideCharacterSelectionScreen)
                    {
                        notificationPanel.ShowNotification(notEnoughMaterials.GetLocalizedString(), true);
                    }
                    else
                    {
                        villageUIManager.ShowNotification(notEnoughMaterials.GetLocalizedString(), true);
                    }
                    return;
                }
            }

            foreach (UpgradeMaterialInfo upgradeMaterialInfo in upgradeMaterialInfos)
            {
                // Deducts and saves each amount, so holding 8 and needing 5 saves 3.
                int newMaterialAmount = SaveStateManager.instance.LoadMaterialAmount(upgradeMaterialInfo.materialInfo.materialID) - upgradeMaterialInfo.amount;
                SaveStateManager.instance.SaveMaterialInfo(upgradeMaterialInfo.materialInfo.materialID, newMaterialAmount);
                if (!isInsideCharacterSelectionScreen)
                {
                    villageUIManager.UpdateMaterialAmount(upgradeMaterialInfo.materialInfo.materialID, newMaterialAmount);
                }
            }

            improvementSlots[currentIndex].IncreaseCurrentLevel();
            UpdateNewSkillPointMenu();
            soundEffectsManager.PlaySound("event:/SFX/UI/Weave_Upgrade");
        }
    }

    public override void PlayOpeningSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Weaving_Open");
    }
}
