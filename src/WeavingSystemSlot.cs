/*
 * A slot for one character in the weaving system. Initialize shows the character's name and loads
 * the saved level and skill points when the character is unlocked. Otherwise it shows question
 * marks with a lock image and zero values, and it builds the skill tree in both cases. Level-ups,
 * resets and tree saves write values through SaveStateManager, and a click selects this slot in
 * the sub-menu by its index.
 */
using UnityEngine.EventSystems;

public class WeavingSystemSlot : ImprovementSystemSlot, IPointerClickHandler
{
    public int index;
    public WeavingSystemSubMenu weavingSystemSubMenu;

    public override void Initialize(int improvementSystemLevel, MaterialTooltip tooltip)
    {
        if(SaveStateManager.instance.IsCharacterUnlocked(characterClass) == true)
        {
            characterNameText.text = levelInfo.characterName.GetLocalizedString();
            lockedImage.SetActive(false);

            isLocked = false;

            currentLevel = SaveStateManager.instance.LoadWeavingSystemWeaponLevel(characterClass);
            skillPointsAvailable = SaveStateManager.instance.LoadWeavingSystemSkillPointAmount(characterClass);

            // The tree receives the global improvement level together with this character's
            // available points.
            skillTree.InitializeSkillTree(improvementSystemLevel, skillPointsAvailable, tooltip);
        }
        else
        {
            characterNameText.text = "?????";

            lockedImage.SetActive(true);

            isLocked = true;
            
            currentLevel = 0;
            skillPointsAvailable = 0;

            // Locked characters still get a tree, built with zero points.
            skillTree.InitializeSkillTree(improvementSystemLevel, skillPointsAvailable, tooltip);
        }

        // Example label: level 2 with a max of 5 shows "Lv 2/5".
        levelText.text = "Lv " + currentLevel.ToString() + "/" + levelInfo.maxLevel.ToString();
    }

    public override void IncreaseCurrentLevel()
    {
        // After the base update, the level and points are stored and written to file at once.
        base.IncreaseCurrentLevel();

        SaveStateManager.instance.SetWeavingSystemClothingLevel(characterClass, currentLevel);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(characterClass, skillPointsAvailable);
        SaveStateManager.instance.SaveToFile();
    }

    public override void ResetSkillTree(int currentImprovementSystemLevel)
    {
        base.ResetSkillTree(currentImprovementSystemLevel);

        // A reset gives back one point per level, e.g. level 4 gives 4 points; this value is
        // stored but not written to file here.
        skillPointsAvailable = currentLevel;

        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(characterClass, skillPointsAvailable);
        skillTree.UpdateSkillPointAmount(skillPointsAvailable);
    }

    /// <summary>
    /// Stores the points and the tree's current skills without calling SaveToFile.
    /// </summary>
    public override void SaveSkillTree()
    {
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(characterClass, skillPointsAvailable);
        SaveStateManager.instance.SetWeavingSystemSkills(characterClass, skillTree.GetCurrentSkills());
    }

    /// <summary>
    /// The index field must match this slot's position in the sub-menu for the selection to land on
    /// this slot.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        weavingSystemSubMenu.SelectSlot(index);
    }
}
