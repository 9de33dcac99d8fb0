using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpChosenSkillUIHolder : MonoBehaviour
{
    public LevelUpUIManager uiManager;

    //reference to button componenet
    public Button button;

    //reference to the image component of the skill icon
    public Image skillIcon;

    //reference to the Selector game object
    public GameObject squareSelector;
    public GameObject circleSelector;
    public GameObject hexagonSelector;
    public GameObject removeSelector;

    //The index of the selector
    public int holderIndex;

    //Refernce to the text for the amount of items in the scrape grid of material skill
    public TextMeshProUGUI amountText;

    //Refernce to the material image inside the scrape grid of material skill
    public Image materialImage;

    //reference to this holders skill info
    [SerializeField]
    private CharacterSkill skillInfo;

    //bool to keep track if it is selected
    protected bool isSelected;

    //Bool to keep track if the holder is dedicated as a skill to be removed
    public bool isRemoved;

    public void UpdateInfo(CharacterSkill skill)
    {
        //assign and update the icon image 
        skillInfo = skill;
        skillIcon.sprite = skillInfo.GetSkillSprite();
        skillIcon.SetNativeSize();
    }

    /// <summary>
    /// Hovering scales the icon to 1.2; leaving keeps that scale while selected, so a selected slot
    /// stays enlarged.
    /// </summary>
    public void ToggleSkillHover(bool isHovered)
    {
        //if the mouse is hovering over it increase its size a bit 
        if (isHovered)
        {
            skillIcon.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        }
        else
        {
            //dont reset its scale if it is selected    
            if (isSelected)
            {
                return;
            }
            //else set its scale back to normal
            skillIcon.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    //returns a string that contains the description of the skill
    public string GetSkillDescription()
    {
        // These types are offset by two levels from the displayed level, so a display level of 3
        // reads description index 1.
        if (skillInfo.skillType == SkillType.WeaponUpgrade || skillInfo.skillType == SkillType.SpecialSkill || skillInfo.skillType == SkillType.DodgeSkill)
        {
            return skillInfo.GetLevelDescription(skillInfo.levelToDisplayInLevelUpUI - 2);
        }

        // These types always use the first description, whatever their level.
        if (skillInfo.skillType == SkillType.GoldSkill || skillInfo.skillType == SkillType.MaterialSkill || skillInfo.skillType == SkillType.InstantHealSkill || skillInfo.skillType == SkillType.RandomStatSkill)
        {
            return skillInfo.GetLevelDescription(0);
        }

        // All other types read the description one below the displayed level, e.g. display level 2
        // reads index 1.
        return skillInfo.GetLevelDescription(skillInfo.levelToDisplayInLevelUpUI - 1);
    }

    //returns the name of the skill
    public string GetSkillName()
    {
        return skillInfo.skillNameLocalizedString.GetLocalizedString();
    }

    public int GetSkillLevel()
    {
        return skillInfo.levelToDisplayInLevelUpUI;
    }

    //Returns the gameobject of the skill tree info
    public GameObject GetSkillTreeInfo()
    {
        return skillInfo.skillTreeInfoPrefab;
    }

    public CharacterSkill GetSkillInfo()
    {
        return skillInfo;
    }

    /// <summary>
    /// Marks the slot selected, enlarges it and tells the manager before any border is drawn, so
    /// these happen even when the slot is marked removed.
    /// </summary>
    public void SelectSkill()
    {
        
        isSelected = true;
        ToggleSkillHover(true);
        uiManager.SelectSkill(holderIndex);

        // A removed slot already shows its remove border, so no type border is added.
        if (isRemoved)
        {
            return;
        }    

        //enable the selector border. if the remove skill is selected just show red selector
        if (uiManager.isRemoveActive)
        {
            // In remove mode only the red border is shown, not the type border.
            removeSelector.SetActive(true);
            return;
        }

        //depending on the skill type activate different selector borders on this button
        switch (skillInfo.skillType)
        {
            case SkillType.Passive:
                hexagonSelector.SetActive(true);
                break;
            case SkillType.Active:
                squareSelector.SetActive(true);
                break;
            case SkillType.WeaponUpgrade:
                circleSelector.SetActive(true);
                break;
            case SkillType.WeaponLimitBreak:
                circleSelector.SetActive(true);
                break;
            case SkillType.SpecialSkill:
                circleSelector.SetActive(true);
                break;
            case SkillType.DodgeSkill:
                circleSelector.SetActive(true);
                break;
            case SkillType.GoldSkill:
                squareSelector.SetActive(true);
                break;
            case SkillType.RandomStatSkill:
                squareSelector.SetActive(true);
                break;
            case SkillType.MaterialSkill:
                squareSelector.SetActive(true);
                break;
            case SkillType.InstantHealSkill:
                squareSelector.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Clears every type border but keeps the remove border on a removed slot so its mark survives
    /// deselection.
    /// </summary>
    public void RemoveSelectionStatus()
    {
        squareSelector.SetActive(false);
        circleSelector.SetActive(false);
        hexagonSelector.SetActive(false);
        if (!isRemoved)
        {
            removeSelector.SetActive(false);
        }
        isSelected = false;
    }

    public void ResetRemovedStatus()
    {
        isRemoved = false;
        removeSelector.SetActive(false);
    }

    /// <summary>
    /// Marks the slot for removal; only ResetRemovedStatus clears this mark and its border.
    /// </summary>
    public void RemoveSkill()
    {
        removeSelector.SetActive(true);
        isRemoved = true;
    }
}
