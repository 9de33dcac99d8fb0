/*
 * Smithing version of an improvement slot. When the character is unlocked, it loads the weapon
 * level and skill points from SaveStateManager; a locked character shows "?????" with level and
 * points at 0. Levelling up stores both values and writes the save file. A reset refunds every
 * point, and SaveSkillTree stores the points and the tree's skills without writing the file. A
 * click selects this slot through the submenu.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SmithingSystemSlot : ImprovementSystemSlot, IPointerClickHandler
{
    /// <summary>
    /// Position of this slot in the submenu's list, passed to SelectSlot on click.
    /// </summary>
    public int index;
    public SmithingSystemSubMenu smithingSystemSubMenu;

    public override void Initialize(int improvementSystemLevel, MaterialTooltip tooltip)
    {
        if (SaveStateManager.instance.IsCharacterUnlocked(characterClass))
        {
            characterNameText.text = levelInfo.characterName.GetLocalizedString();
            lockedImage.SetActive(false);
            isLocked = false;

            currentLevel = SaveStateManager.instance.LoadSmithingSystemWeaponLevel(characterClass);
            skillPointsAvailable = SaveStateManager.instance.LoadSmithingSystemSkillPointAmount(characterClass);
            // The tree is initialized in both branches, so a locked slot's tree is also set up,
            // with 0 points.
            skillTree.InitializeSkillTree(improvementSystemLevel, skillPointsAvailable, tooltip);
        }
        else
        {
            characterNameText.text = "?????";
            lockedImage.SetActive(true);
            isLocked = true;

            currentLevel = 0;
            skillPointsAvailable = 0;
            skillTree.InitializeSkillTree(improvementSystemLevel, skillPointsAvailable, tooltip);
        }

        levelText.text = "Lv " + currentLevel.ToString() + "/" + levelInfo.maxLevel.ToString();
    }

    public override void IncreaseCurrentLevel()
    {
        base.IncreaseCurrentLevel();
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(characterClass, currentLevel);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(characterClass, skillPointsAvailable);
        // Only this method writes the file here; ResetSkillTree and SaveSkillTree only update the
        // save state.
        SaveStateManager.instance.SaveToFile();
    }

    public override void ResetSkillTree(int currentImprovementSystemLevel)
    {
        base.ResetSkillTree(currentImprovementSystemLevel);
        // One point is refunded per level, because each level-up adds one point; for example,
        // level 3 gives 3 points after a reset.
        skillPointsAvailable = currentLevel;
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(characterClass, skillPointsAvailable);
        skillTree.UpdateSkillPointAmount(skillPointsAvailable);
    }

    public override void SaveSkillTree()
    {
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(characterClass, skillPointsAvailable);
        SaveStateManager.instance.SetSmithingSystemSkills(characterClass, skillTree.GetCurrentSkills());
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        smithingSystemSubMenu.SelectSlot(index);
    }
}
