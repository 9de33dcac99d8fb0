/*
 * Fills the shared skill state with this class's saved smithing skills and mirrors each ID and
 * level into the parallel lists. InitializeSkillTree calls this before deriving node states.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmithingSkillTreeManager : ImprovementSkillTreeManager
{
    public override void LoadCurrentSkills()
    {
        currentSkills = SaveStateManager.instance.LoadSmithingSystemSkills(characterClass);

        currentSkillsIDs.Clear();
        currentSkillsLevels.Clear();

        foreach (KeyValuePair<int, int> skillData in currentSkills)
        {
            currentSkillsIDs.Add(skillData.Key);
            currentSkillsLevels.Add(skillData.Value);
        }
    }
}
