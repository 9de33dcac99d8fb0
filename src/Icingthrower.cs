/*
 * Casts the icing spray skill. Each cast spawns one IcingAttack at the character with the current
 * settings and a freeze chance from the Chef's Liquid Nitrogen talent. From level 5 it adds two
 * more sprays offset by 15 degrees either way, then starts the cooldown. Each spray is its own
 * object with its own timer, aim and sound.
 */
using UnityEngine;

public class Icingthrower : CharacterSkill
{
    public GameObject skillPrefab;

    public float freezeChance;
    public float shootingDelay;
    public float skillDuration;

    private bool isPiercingActivated;

    private bool additionalSpraysActivated;

    private bool isSizeIncreased;

    private float freezeDuration;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // These are separate ifs, but currentLevel matches at most one, so only one upgrade
        // applies per call.
        if (currentLevel == 2)
        {
            isPiercingActivated = true;
        }

        if (currentLevel == 3)
        {
            // Level 3 doubles all three damage fields; for example, 8 becomes 16.
            skillDamage += skillDamage;
            baseSkillDamage += baseSkillDamage;
            skillDamageWithoutTempBuffs += skillDamageWithoutTempBuffs;
        }

        if (currentLevel == 4)
        {
            isSizeIncreased = true;
        }

        if (currentLevel == 5)
        {           
            additionalSpraysActivated = true;
            
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        // At level 2 the next level-up is the damage doubling.
        if (currentLevel == 2)
            return skillDamageWithoutTempBuffs + skillDamageWithoutTempBuffs;

        return base.GetSkillDamageForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject skill = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        IcingAttack skillScript = skill.GetComponent<IcingAttack>();


        Chef chef = StageManager.instance.player.GetComponent<Chef>();
        bool shouldCauseFreeze = false;

        if (chef != null)
            if (chef.IsLiquidNitrogenLearned())
            {
                shouldCauseFreeze = true;

                // Levels other than 1 and 2 keep the current freezeChance.
                switch (chef.GetLiquidNitrogenLevel())
                {
                    case 1:
                        freezeChance = 0.35f;
                        break;

                    case 2:
                        freezeChance = 0.5f;
                        break;
                }
            }

        // The central spray has angleOffset 0 and aims straight at the target.
        skillScript.DefineParameters(skillDamage, skillKnockback, _critChance, skillDuration, shootingDelay, characterTransform, isPiercingActivated, shouldCauseFreeze, 
            freezeChance, 0f, isSizeIncreased);

        if(additionalSpraysActivated)
        {
            GameObject skill1 = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
            IcingAttack skillScript1 = skill1.GetComponent<IcingAttack>();

            GameObject skill2 = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
            IcingAttack skillScript2 = skill2.GetComponent<IcingAttack>();


            // The side sprays use the same settings, turned 15 degrees to one side and the other
            // from the aim.
            skillScript1.DefineParameters(skillDamage, skillKnockback, _critChance, skillDuration, shootingDelay, characterTransform, isPiercingActivated, shouldCauseFreeze, 
                freezeChance, 15f, isSizeIncreased);

            skillScript2.DefineParameters(skillDamage, skillKnockback, _critChance, skillDuration, shootingDelay, characterTransform, isPiercingActivated, shouldCauseFreeze, 
                freezeChance, -15f, isSizeIncreased);

        }

        isInCooldown = true;
    }
}
