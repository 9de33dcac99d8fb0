/*
 * Casts the caramel ball skill. Each cast spawns one CaramelBall at the character and sends it
 * range units along the aim direction. It passes the ball the current level's stats plus a slow
 * from the Chef's Sticky Sugar talent, then starts the cooldown. LevelUpSkill changes those stats
 * per level, and the two preview getters report what the next level-up will give.
 */
using UnityEngine;

public class CaramelDrop : CharacterSkill
{
    public GameObject skillPrefab;

    public float puddleDuration;
    public float thrownDuration;
    public float slowMultiplier;
    public float slowDebuffMultiplier;
    public float range = 2f;

    public float skillSizeMultiplier = 1f;

    private bool isPoweredUp;

    private float slowStrength;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Level 2 lengthens the puddle by 20 percent; for example, 5 s becomes 6 s.
        if(currentLevel == 2)
        {
            puddleDuration += puddleDuration * 0.2f;
        }
        else if (currentLevel == 3)
        {
            // Each of the three cooldown fields gets the same 20 percent cut; for example, 10 s
            // becomes 8 s.
            skillCooldown -= skillCooldown * 0.2f;
            baseSkillCooldown -= baseSkillCooldown * 0.2f;
            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.2f;
            skillSizeMultiplier = 1.25f;
        }
        else if (currentLevel == 4)
        {
            skillDamage += skillDamage;
            baseSkillDamage += baseSkillDamage;
            skillDamageWithoutTempBuffs += skillDamageWithoutTempBuffs;
        }
        else if(currentLevel == 5)
        {
            // Level 5 sets the puddle slow to 0.5 and powers up the ball, which then spawns its
            // eight-ball ring on landing.
            slowMultiplier = 0.5f;
            isPoweredUp = true;       
        }
    }
    public override int GetSkillDamageForNextLevel()
    {
        // At level 3 the next level-up doubles damage, so the preview returns twice the unbuffed
        // value.
        if (currentLevel == 3)
            return skillDamageWithoutTempBuffs + skillDamageWithoutTempBuffs;

        return base.GetSkillDamageForNextLevel();
    }

    public override float GetSkillCooldownForNextLevel()
    {
        // At level 2 the next level-up cuts cooldown by 20 percent.
        if (currentLevel == 2)
            return skillCooldownWithoutTempBuffs - skillCooldownWithoutTempBuffs * 0.2f;

        return base.GetSkillCooldownForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Going to an angle and back amounts to the direction scaled to range. A zero direction
        // gives angle 0 and aims along +x.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        GameObject skill = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        CaramelBall skillScript = skill.GetComponent<CaramelBall>();

        skillScript.transform.localScale *= skillSizeMultiplier;

        Vector3 newDestination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);
        
        Chef chef = StageManager.instance.player.GetComponent<Chef>();
        bool shouldCauseSlow = false;

        if (chef != null)
            if (chef.IsStickySugarLearned())
            {
                shouldCauseSlow = true;

                // Levels outside 1 to 3 leave slowStrength at its previous value, which starts at
                // 0.
                switch(chef.GetStickySugarLevel())
                {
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
                

        skillScript.DefineParameters(newDestination, puddleDuration, thrownDuration, skillDamage, skillKnockback, _critChance, isPoweredUp, slowMultiplier, shouldCauseSlow,
            slowStrength);

        
        isInCooldown = true;
    }
}
