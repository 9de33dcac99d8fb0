/*
 * Skill asset type creatable from the Player/Skill menu, adding nothing to CharacterSkill.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InstantHealSkill", menuName = "Player/Skill/InstantHealSkill")]
public class InstantHealSkill : CharacterSkill
{

}
