/*
 * A skill that forwards to the player cast as Alchemist. Applying it learns Miraculous
 * Regeneration, and each level up, after the base bookkeeping, raises the Alchemist's regeneration
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiraculousRegeneration : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        Alchemist alchemist = StageManager.instance.player as Alchemist;
        alchemist.IncreaseMiraculousRegenerationLevel();
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        Alchemist alchemist = StageManager.instance.player as Alchemist;
        alchemist.LearnMiraculousRegeneration();
    }
}
