/*
 * Keeps a strength buff on the player while their health is at or below half of maximum, checking
 * at battle start, after every hurt and after every heal. isEffectActive records whether the buff
 * is applied, so it is added once when health drops to the threshold and removed once when health
 * rises above it. InitializeSkill must run before LevelUpSkill so that strength changes go to this
 * skill's cloned buff.
 */
using System.Collections.Generic;
using UnityEngine;

public class BearFrenzy : ElixirSkill
{
    private float currentEffectStrength = 0.1f;
    public BearFrenzyBuff bearFrenzyBuff;
    private bool isEffectActive;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        bearFrenzyBuff = Instantiate(bearFrenzyBuff);
        bearFrenzyBuff.effectStrength = currentEffectStrength;
    }
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2) {
            // Strength is 0.1 at start, 0.15 at level 2 and 0.2 at level 3; other levels leave it
            // unchanged.
            currentEffectStrength += 0.05f;
        } else if (currentLevel == 3) {
            currentEffectStrength += 0.05f;
        }

        bearFrenzyBuff.effectStrength = currentEffectStrength;

        // Applies the buff again while it is active, so the player receives the new strength.
        if (isEffectActive) {
            StageManager.instance.player.ApplyStatusEffect(bearFrenzyBuff);
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // On Battle Start
        if (StageManager.instance.player.GetCurrentHealth() <= (StageManager.instance.player.GetMaxHealth() / 2)) {
            isEffectActive = true;
            StageManager.instance.player.ApplyStatusEffect(bearFrenzyBuff);
        }
    }
    public override void ReactToPlayerHeal()
    {
        base.ReactToPlayerHeal();

        if (isEffectActive && StageManager.instance.player.GetCurrentHealth() > (StageManager.instance.player.GetMaxHealth() / 2)) {
            isEffectActive = false;
            StageManager.instance.player.RemoveStatusEffect(bearFrenzyBuff);
        }
    }
    public override void ReactToPlayerHurt()
    {
        base.ReactToPlayerHurt();

        // Character is Under Half Health
        if (!isEffectActive && StageManager.instance.player.GetCurrentHealth() <= (StageManager.instance.player.GetMaxHealth() / 2)) {
            isEffectActive = true;
            StageManager.instance.player.ApplyStatusEffect(bearFrenzyBuff);
        }
    }
}
