/*
 * A scriptable skill asset that places bomb idols at a target position and spreads several uses
 * over a single cooldown. Its level-ups unlock faster explosions, a 20% cooldown cut, a 20% damage
 * boost and a max-level flag. The two GetFor-next-level methods preview the level 3 and level 4
 * changes before they are applied.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DestructionIdol", menuName = "Player/Skill/DestructionIdol")]
public class DestructionIdol : CharacterSkill
{
    public GameObject idolPrefab;

    bool isFirstUse = true;

    bool isMaxLevel;
    bool fasterExplosionActivated;
    bool canExplodeOtherIdols;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Level 2 only sets a flag that is passed on to each idol. The idol carries it out.
        if(currentLevel == 2)
        {
            fasterExplosionActivated = true;
        }
        else if(currentLevel == 3)
        {
            // Each cooldown value loses 20% of itself, so 10 seconds becomes 8.
            skillCooldown -= (skillCooldown * 0.2f);
            baseSkillCooldown -= (baseSkillCooldown * 0.2f);

            skillCooldownWithoutTempBuffs -= (skillCooldownWithoutTempBuffs * 0.2f);
        }
        else if(currentLevel == 4)
        {
            // Each damage value gains 20% rounded up, so 12 becomes 15 because ceil(2.4) is 3.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.2f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.2f);

            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else if(currentLevel == 5)
        {
            isMaxLevel = true;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        // At level 3, this previews the level 4 damage boost, using the same rounded-up 20%
        // formula that LevelUpSkill applies.
        if(currentLevel == 3)
        {
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
        }
        else
        {
            return base.GetSkillDamageForNextLevel();
        }

        
    }

    public override float GetSkillCooldownForNextLevel()
    {
        // At level 2, this previews the level 3 cooldown cut. Levels 3 and 4 bring no cooldown
        // change, so the current value is returned.
        if (currentLevel == 2)
        {
            return skillCooldownWithoutTempBuffs - (skillCooldownWithoutTempBuffs * 0.2f);
        }
        else if(currentLevel == 3 || currentLevel == 4)
        {
            return skillCooldownWithoutTempBuffs;
        }
        else
        {
            return base.GetSkillCooldownForNextLevel();
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // The first cast fills the use counter from numberOfUses.
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }

        BombIdol bombStatue = Instantiate(idolPrefab, position, Quaternion.identity).GetComponent<BombIdol>();

        Sculptor player = StageManager.instance.player.GetComponent<Sculptor>();
        bombStatue.DefineParameters(skillDamage, skillKnockback, _critChance, isMaxLevel, fasterExplosionActivated, skillID);

        currentNumberOfUses--;
        UpdateNumberOfUses();

        // When the last use is spent, the counter is refilled straight away and the cooldown
        // begins. All uses then come back together once the cooldown ends.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
            
        }
    }

}
