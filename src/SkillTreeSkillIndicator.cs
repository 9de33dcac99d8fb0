/*
 * One skill icon in the skill tree. It holds the skill it shows, its index in SkillTreeManager's
 * list, its four neighbour links and a selector shown while it is selected.
 */
using UnityEngine;

public class SkillTreeSkillIndicator : MonoBehaviour
{
    public CharacterSkill skill;
    public int skillTreeIndex;

    public SkillTreeSkillIndicator skillToTheLeft;
    public SkillTreeSkillIndicator skillToTheRight;
    public SkillTreeSkillIndicator skillAbove;
    public SkillTreeSkillIndicator skillBelow;

    public GameObject selector;

    public void SelectIndicator()
    {
        selector.SetActive(true);
    }

    public void RemoveSelection()
    {
        selector.SetActive(false);
    }
}
