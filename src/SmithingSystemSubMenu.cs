/*
 * Smithing submenu. On open, it loads the smithing system level, initializes every slot with it
 * and the material tooltip, and selects slot 0. Buying a level needs the new-skill-point menu to
 * be active and the slot to be below the cap for the system level. All material costs are checked
 * before any are spent, so a shortage leaves the inventory unchanged. Inside the character
 * selection screen, notifications use notificationPanel and the village material display is not
 * updated.
 */
using System.Collections.Generic;

public class SmithingSystemSubMenu : ImprovingSystemSubMenu
{
    public override void InitializeSubMenu()
    {
        currentImprovementSystemLevel = SaveStateManager.instance.LoadSmithingSystemLevel();

        for (int i = 0; i < improvementSlots.Count; i++)
        {
            improvementSlots[i].Initialize(currentImprovementSystemLevel, villageUIManager.materialTooltip);
        }

        SelectSlot(0);
    }

    /// <summary>
    /// Inside the character selection screen, the base opening does not run.
    /// </summary>
    public override void OpenMenu()
    {
        if (!isInsideCharacterSelectionScreen)
        {
            base.OpenMenu();
        }
    }

    public override void IncreaseSkillPoint()
    {
        if (isNewSkillPointMenuActive)
        {
            // The cap comes from maxLevelsPerSystemLevel at the current system level; a slot
            // already at that cap returns without a message.
            if (improvementSlots[currentIndex].GetCurrentLevel() >= maxLevelsPerSystemLevel[currentImprovementSystemLevel])
            {
                return;
            }

            List<UpgradeMaterialInfo> materials = improvementSlots[currentIndex].GetMaterialsForLevelUp();

            // Pass one only checks amounts; nothing is deducted unless every material is
            // sufficient.
            for (int i = 0; i < materials.Count; i++)
            {
                if (SaveStateManager.instance.LoadMaterialAmount(materials[i].materialInfo.materialID) < materials[i].amount)
                {
                    if (isInsideCharacterSelectionScreen)
                    {
                        notificationPanel.ShowNotification(notEnoughMaterials.GetLocalizedString(), true);
                        return;
                    }

                    villageUIManager.ShowNotification(notEnoughMaterials.GetLocalizedString(), true);
                    return;
                }
            }

            foreach (UpgradeMaterialInfo material in materials)
            {
                // Each stored amount is reread and reduced; for example, 7 stored with a cost of 3
                // saves 4.
                int remainingAmount = SaveStateManager.instance.LoadMaterialAmount(material.materialInfo.materialID) - material.amount;
                SaveStateManager.instance.SaveMaterialInfo(material.materialInfo.materialID, remainingAmount);

                if (!isInsideCharacterSelectionScreen)
                {
                    villageUIManager.UpdateMaterialAmount(material.materialInfo.materialID, remainingAmount);
                }
            }

            // The level-up happens after payment; the slot's override may also persist its level
            // and points.
            improvementSlots[currentIndex].IncreaseCurrentLevel();
            UpdateNewSkillPointMenu();
            soundEffectsManager.PlaySound("event:/SFX/UI/Weapon_Upgrade");
        }
    }

    public override void PlayOpeningSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Smithing_Open");
    }
}
