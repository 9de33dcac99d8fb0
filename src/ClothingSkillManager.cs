/*
 * On Initialize, loads the saved weaving choices for the character's class as a map from skill ID
 * to level. It then walks the clothing skill list in order, cloning each chosen skill, setting its
 * level and applying its effect. Nothing happens while the weaving system is locked.
 */
using System.Collections.Generic;
using UnityEngine;

// Manages the Clothing Skills the Player Chose
public class ClothingSkillManager : MonoBehaviour
{
    public ClothingSkillList clothingSkillList;
    public List<ClothingSkill> chosenClothingSkills = new List<ClothingSkill>();
    private Character character;
    public void Initialize(Character character)
    {
        if (SaveStateManager.instance.IsWeavingSystemUnlocked()) {
            SerializableDictionary<int, int> chosenSkills = SaveStateManager.instance.LoadWeavingSystemSkills(character.characterClass);

            for (int i = 0; i < clothingSkillList.clothingSkills.Count; i++) {
                if (chosenSkills.ContainsKey(clothingSkillList.clothingSkills[i].skillID)) {
                    // Character Has the Current Skill
                    ClothingSkill skill = Instantiate(clothingSkillList.clothingSkills[i]);
                    // SetSkillLevel caps any saved level above maxLevel.
                    skill.SetSkillLevel(chosenSkills[clothingSkillList.clothingSkills[i].skillID]);
                    skill.ApplySkillEffect(character, character.currentStats);

                    chosenClothingSkills.Add(skill);
                }
            }
        }
    }
}
