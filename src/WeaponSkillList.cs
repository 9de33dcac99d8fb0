using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defines a list of skills to be used by the player. It can be odered by key id if load methods are in place.
/// </summary>
[CreateAssetMenu(fileName ="WeaponSkillList", menuName ="SmithingSystem/WeaponSkillList")]
public class WeaponSkillList : ScriptableObject
{
    /// <summary>
    /// Skills are kept in the order authored; nothing here sorts or removes duplicates.
    /// </summary>
    public List<WeaponSkill> weaponSkills = new List<WeaponSkill>();
}
