/*
 * Base panel for end-of-stage statistics. It holds the labels shared by every class: duration,
 * damage, healing, blocks, criticals and defeats. It also holds two matching lists of skill name
 * and damage labels, which DefineSkillDamages fills from a map of skill ID to damage.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class StageStatsUI : MonoBehaviour
{
    public TextMeshProUGUI battleDurationText;
    public TextMeshProUGUI weaponDamageText;
    public TextMeshProUGUI specialSkillDamageText;
    public TextMeshProUGUI heartsHealedText;
    public TextMeshProUGUI attacksBlockedText;
    public TextMeshProUGUI criticalHitsDealtText;
    public TextMeshProUGUI enemiesDefeatedText;
    public TextMeshProUGUI elitesDefeatedText;
    public TextMeshProUGUI fieldMaterialsDefeatedText;

    public List<TextMeshProUGUI> skillNameTexts = new List<TextMeshProUGUI>();
    public List<TextMeshProUGUI> skillDamageTexts = new List<TextMeshProUGUI>();

    /// <summary>
    /// Each skill ID is turned into the slot index GameplayUIManager uses for its indicator, so
    /// this panel follows the in-battle order; IDs that return -1 are skipped, and their slots keep
    /// the text they had. Both lists need a label at every index the lookup can return.
    /// </summary>
    public virtual void DefineSkillDamages(Dictionary<int, int> skillDamageInfo)
    {
        foreach(KeyValuePair<int, int> skill in skillDamageInfo)
        {
            int index = GameplayUIManager.instance.GetSkillIndicatorIndex(skill.Key);
            if(index != -1)
            {
                skillNameTexts[index].text = GameplayUIManager.instance.GetSkillName(skill.Key);
                skillDamageTexts[index].text = skill.Value.ToString();
            }
        }
    }
}
