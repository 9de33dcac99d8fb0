/*
 * Active that throws roasting ovens out from the character. Each cast spawns RoastingOven objects,
 * sends each to a point range units away at a set angle, then starts the cooldown. The count grows
 * with level, from one oven straight ahead to a fan at 0 and ±60 degrees, with a mirrored fan
 * behind at level 5. If the player is a Chef with Overcooked learned, the ovens also get burn
 * settings scaled by that skill's level.
 */
using UnityEngine;

public class RoastingTime : CharacterSkill
{
    public GameObject skillPrefab;
    public float range = 2f;
    public float spewFireDuration;
    public float thrownDuration;
    public float burnChance;
    /// <summary>
    /// Kept between casts; it is only rewritten when Overcooked is at level 1 to 3.
    /// </summary>
    private int burnStrength;
    private int amountOfOvens = 1;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 3)
        {
            // Level 3 adds half the damage, rounded up, to the current, base and unbuffed values.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.5f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.5f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }
        else if (currentLevel == 4)
        {
            // Level 4 lengthens fire spewing by half; for example, 2 s becomes 3 s.
            spewFireDuration += spewFireDuration * 0.5f;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        if (currentLevel == 2)
        {
            // Preview of the level 3 damage boost, shown while at level 2.
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }

        return base.GetSkillDamageForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Level 1 throws one oven, level 2 adds one at -60 degrees, level 3 and above add one at
        // +60, and level 5 adds mirrored copies of all three, six in total.
        SummonOven(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI, characterTransform, _critChance, false);

        if (currentLevel >= 2)
        {
            SummonOven(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 60, characterTransform, _critChance, false);
        }

        if (currentLevel >= 3)
        {
            SummonOven(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI + 60, characterTransform, _critChance, false);
        }

        if (currentLevel >= 5)
        {
            SummonOven(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI, characterTransform, _critChance, true);
            SummonOven(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 60, characterTransform, _critChance, true);
            SummonOven(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI + 60, characterTransform, _critChance, true);
        }

        isInCooldown = true;
    }

    protected void SummonOven(float angle, Transform characterTransform, float _critChance, bool isOppositeDirection)
    {
        GameObject skill = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        RoastingOven roastingOven = skill.GetComponent<RoastingOven>();


        Vector3 ovenDestinationPos;

        if (isOppositeDirection)
        {
            // Mirrored ovens subtract the offset, so they land on the opposite side of the
            // character.
            ovenDestinationPos = new Vector3(characterTransform.position.x - Mathf.Cos(angle*Mathf.Deg2Rad)*range, characterTransform.position.y - Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);
        }
        else
        {
            // The destination is the character position plus range along the angle; for example,
            // angle 0 with range 2 lands 2 units to the right.
            ovenDestinationPos = new Vector3(characterTransform.position.x + Mathf.Cos(angle*Mathf.Deg2Rad)*range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);
        }

        Chef chefAux = StageManager.instance.player.GetComponent<Chef>();
        bool isOvercookedLearned = false;

        if (chefAux != null)
        {
            if (chefAux.IsOvercookedLearned())
            {
                isOvercookedLearned = true;

                // Overcooked levels 1, 2 and 3 give burn strength 20, 40 and 60.
                switch (chefAux.GetOvercookedLevel())
                {
                    case 1:
                        burnStrength = 20;
                        break;
                    case 2:
                        burnStrength = 40;
                        break;
                    case 3:
                        burnStrength = 60;
                        break;
                }
            }
        }

        roastingOven.DefineParameters(ovenDestinationPos, spewFireDuration, thrownDuration, skillDamage, skillKnockback, _critChance,
            isOvercookedLearned, burnChance, burnStrength, skillID);
    }
}
