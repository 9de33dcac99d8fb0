/*
 * A passive that, when applied, teaches the Sculptor player the sculpt chain reaction; for any
 * other class it does nothing, and levelling adds nothing beyond the base.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "SculptChainReaction", menuName = "Player/Skill/SculptChainReaction")]
public class SculptChainReaction : CharacterSkill {
    public override void LevelUpSkill() {
        base.LevelUpSkill();
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills) {
        if (StageManager.instance.player.characterClass == CharacterClass.Sculptor) {
            Sculptor sculptor = StageManager.instance.player as Sculptor;
            sculptor.LearnSculptChainReaction();
        }
    }

}
