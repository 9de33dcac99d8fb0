/*
 * Throws a Cake a fixed distance in the aim direction, upgrading its stats by level and adding
 * Chef-specific freeze and slow effects. LevelUpSkill applies each level's bonus once. The two
 * preview methods compute the same numbers one level ahead. ApplySkillEffect spawns the cake,
 * works out its landing point, reads the Chef's learned upgrades, hands everything to
 * Cake.DefineParameters and puts the skill into cooldown.
 */
using UnityEngine;

public class CakeFiesta : CharacterSkill
{
    public GameObject skillPrefab;
    public float range = 2f;

    public float timeBetweenShots;
    public float thrownDuration;

    public float cakeRegenerationChance;
    bool isCakeRegenerationActivated;

    public float freezeChance;

    float slowStrength;

    public override void LevelUpSkill() {
        base.LevelUpSkill();
        if (currentLevel == 2) {
            // Level 2 cuts the cooldown by 20% in all three cooldown values, so the reduction
            // holds in each of them; for example, 10 becomes 8.
            skillCooldown -= skillCooldown * 0.2f;

            baseSkillCooldown -= baseSkillCooldown * 0.2f; // lowering both rests of the cooldown

            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.2f;
        }
        else if(currentLevel == 3) {
            // Halving the interval doubles the cake's rate of fire.
            timeBetweenShots *= 0.5f;
        }
        else if (currentLevel == 4) {
            // Adds half the damage rounded up, e.g. 7 + CeilToInt(3.5) = 11; the same step is
            // applied to the base and unbuffed values.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.5f); // 50 percent damage increase

            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.5f);

            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }
        else if(currentLevel == 5) {
            isCakeRegenerationActivated = true;
        }
    }

    public override int GetSkillDamageForNextLevel() {
        if (currentLevel == 3) {
            // Previews the level-4 bonus while at level 3, starting from the value without
            // temporary buffs.
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }
        return base.GetSkillDamageForNextLevel();
    }

    public override float GetSkillCooldownForNextLevel() {
        if(currentLevel == 1) {
            // Previews the level-2 cooldown cut while at level 1.
            return skillCooldownWithoutTempBuffs - skillCooldownWithoutTempBuffs * 0.2f;
        }
        return base.GetSkillCooldownForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance) {
        // Converts the aim to degrees, then back to radians below. A zero direction gives Atan2(0,
        // 0) = 0, so the cake lands to the right.
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

        Cake currentCake = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<Cake>();
        // The landing point is range units from the character along the aim, flattened to z = 0.
        Vector3 target = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range,
            characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        // from here on, chef stuff (not going to ruin this class with a hundred bools, this is how I do it with chef only)
        Chef chef = StageManager.instance.player.GetComponent<Chef>();

        bool shouldProcFreeze = false;
        if (chef != null && chef.IsLiquidNitrogenLearned()) {
            shouldProcFreeze = true;

            int iceCreamLevel = chef.GetLiquidNitrogenLevel();
            // Levels other than 1 and 2 keep whatever freezeChance the field already holds, since
            // the field persists between casts.
            switch (iceCreamLevel) {
                case 1:
                    freezeChance = 0.35f;
                    break;
                case 2:
                    freezeChance = 0.5f;
                    break;
            }
        }

        bool shouldSlow = false;
        if(chef != null && chef.IsStickySugarLearned()) {
            shouldSlow = true;
            int icingLevel = chef.GetStickySugarLevel();
            // slowStrength is also a field, so a level outside 1 to 3 reuses the last value set.
            switch (icingLevel) {
                case 1:
                    slowStrength = 0.15f;
                    break;
                case 2:
                    slowStrength = 0.25f;
                    break;
                case 3:
                    slowStrength = 0.35f;
                    break;
            }
        }

        // The freeze and slow flags are recomputed on every cast, so without the Chef upgrades
        // false is sent even if the fields hold earlier values.
        currentCake.DefineParameters(target, timeBetweenShots, thrownDuration,
            skillDamage, skillKnockback,
            _critChance, isCakeRegenerationActivated, cakeRegenerationChance, shouldSlow, shouldProcFreeze, freezeChance, slowStrength);

        isInCooldown = true;
    }
}
