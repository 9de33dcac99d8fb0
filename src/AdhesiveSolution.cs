/*
 * Skill that throws a flask toward a target point, passing its level-dependent size, debuff
 * duration and slow settings to a spawned AdhesiveSolutionFlask. Each cast adds a Sulfur reagent
 * to the Alchemist and then either spends a use or enters cooldown. InitializeSkill must run
 * before the first cast, because the cast relies on the cached alchemist reference.
 */
using UnityEngine;

public class AdhesiveSolution : CharacterSkill
{
    private float skillSizeMultiplier = 1;
    public GameObject skillPrefab;
    public float debuffDuration;
    public float slowStrength;
    public float skillRange;
    private bool canCauseSlow;
    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Each level applies only its own increase, so levels must be reached one at a time. By
        // level 5 the size multiplier is 1.5 (1 + 0.3 + 0.2) and the debuff duration has grown by
        // 5 in total.
        if (currentLevel == 2)
        {
            skillSizeMultiplier += 0.3f;
        }
        else if (currentLevel == 3)
        {
            debuffDuration += 3;
        }
        else if (currentLevel == 4)
        {
            canCauseSlow = true;
        }
        else if (currentLevel == 5)
        {
            skillSizeMultiplier += 0.2f;
            // slowStrength is only set here, so from level 4 until level 5 the slow uses whatever
            // value the field already holds.
            slowStrength = 0.5f;
            debuffDuration += 2;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Converting to an angle and back rebuilds the unit direction, placing the target
        // skillRange away along it. For example, direction (0,1) with range 4 puts the point 4
        // units above the character.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        Vector3 skillEffectPosition = new Vector3(characterTransform.position.x + (Mathf.Cos(angle * Mathf.Deg2Rad) * skillRange), characterTransform.position.y + (Mathf.Sin(angle * Mathf.Deg2Rad) * skillRange), 0);

        // The flask spawns at the passed position, which need not be the character's position.
        AdhesiveSolutionFlask adhesiveSolutionFlask = Instantiate(skillPrefab, position, Quaternion.identity).GetComponent<AdhesiveSolutionFlask>();

        // With mouse control the crosshair replaces the computed point, so the distance is not
        // limited to skillRange.
        if (!StageManager.instance.player.IsBeingControlledByGamepad())
        {
            Vector3 crosshairPosition = StageManager.instance.player.GetCrosshairPosition();
            direction = (crosshairPosition - characterTransform.position).normalized;
            skillEffectPosition = new Vector3(crosshairPosition.x, crosshairPosition.y, 0);
        }

        adhesiveSolutionFlask.DefineProjectileParameters(skillDamage, skillKnockback, _critChance);
        adhesiveSolutionFlask.DefineParameters(debuffDuration, canCauseSlow, skillSizeMultiplier, slowStrength);
        adhesiveSolutionFlask.DefineProjectileDestination(skillEffectPosition);
        alchemist.AddReagentToConcoct(Reagent.Sulfur);

        // With a use count, cooldown starts only once the uses run out, and the count is then
        // refilled to numberOfUses. For example, 3 uses allow 3 casts before a cooldown.
        if (hasNumberOfUses)
        {
            currentNumberOfUses--;
            UpdateNumberOfUses(false);
            if (currentNumberOfUses <= 0)
            {
                currentNumberOfUses = numberOfUses;
                isInCooldown = true;
            }
        }
        else
        {
            isInCooldown = true;
        }
    }

    public void ApplyAlchemistBelt()
    {
        // Switches the skill to counting uses and adds two uses through the base class.
        hasNumberOfUses = true;
        IncreaseNumberOfUses(2);
    }
}
