/*
 * Runs a level-based skill whose effect is carried out by the Alchemist. ApplySkillEffect passes
 * damageBonus, skillDamage and the burst and miasma settings to PerformForbiddenExperiment, adds
 * Cinnabar to the concoct row and starts the cooldown.
 */
using UnityEngine;

public class ForbiddenExperiment : CharacterSkill
{
    public float damageBonus;

    private float forbiddenBurstSizeMultiplier = 1f;
    private float forbiddenMiasmaDuration = 5f;
    private float forbiddenMiasmaIntervals = 1f;
    private float forbiddenMiasmaSizeMultiplier = 1f;

    private bool shouldCauseForbiddenBurst = false;
    private bool shouldCauseForbiddenMiasma = false;

    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Level 2 enables the burst, level 3 enables the miasma, level 4 enlarges both and level 5
        // changes the miasma timing.
        if (currentLevel == 2)
        {
            shouldCauseForbiddenBurst = true;
        }
        else if (currentLevel == 3)
        {
            shouldCauseForbiddenMiasma = true;
        }
        else if (currentLevel == 4)
        {
            forbiddenBurstSizeMultiplier += 0.5f;
            forbiddenMiasmaSizeMultiplier += 0.3f;
        }
        else if (currentLevel == 5)
        {
            forbiddenMiasmaDuration += 5f;
            // The duration goes from 5 to 10 seconds and the interval from 1 to 0.5.
            forbiddenMiasmaIntervals *= 0.5f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Miasma damage is a third of skillDamage.
        alchemist.PerformForbiddenExperiment(damageBonus, shouldCauseForbiddenBurst, skillDamage, skillKnockback, forbiddenBurstSizeMultiplier, shouldCauseForbiddenMiasma, skillDamage/3, 
                                                forbiddenMiasmaDuration, forbiddenMiasmaSizeMultiplier, forbiddenMiasmaIntervals);

        alchemist.AddReagentToConcoct(Reagent.Cinnabar);

        isInCooldown = true;
    }
}
