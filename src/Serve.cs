/*
 * Area finisher whose strength scales with a stack count passed in by the caller. ProcessServe
 * hits every Enemy within 2.1 units for the skill damage times one per 20 stacks, rewards kills
 * and strips listed status effects from survivors. Kills can heal the player from level 2, grant
 * movement and attack speed buffs from level 3 and a cooldown buff from level 4.
 * NotifyEnemyWasKilledByServe gives the same rewards for a single reported kill. InitializeSkill
 * must run first, because it clones the buff objects that both paths modify.
 */
using System.Collections.Generic;
using UnityEngine;

public class Serve : CharacterSkill
{
    public Sprite unlockedSprite;
    public GameObject skillEffectPrefab;
    public StatBuff movementSpeedBuff;
    public StatBuff attackSpeedBuff;
    public StatBuff cooldownReductionBuff;
    public float hasteBuffDuration;
    public List<string> statusEffectsToRemoveAfterUse = new List<string>();
    private float healingChance = 0.05f;
    private float maxBuffExtraPower = 0.2f;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        // Clones the assigned buffs so that later effectStrength edits change only these copies,
        // not the assigned originals.
        movementSpeedBuff = Instantiate(movementSpeedBuff);
        attackSpeedBuff = Instantiate(attackSpeedBuff);
        cooldownReductionBuff = Instantiate(cooldownReductionBuff);

        movementSpeedBuff.effectDuration = hasteBuffDuration;
        movementSpeedBuff.hasDuration = true;
        movementSpeedBuff.effectStrength = 0.2f;

        attackSpeedBuff.effectDuration = hasteBuffDuration;
        attackSpeedBuff.hasDuration = true;
        attackSpeedBuff.effectStrength = 0.2f;

        cooldownReductionBuff.effectDuration = hasteBuffDuration;
        cooldownReductionBuff.hasDuration = true;
        cooldownReductionBuff.effectStrength = 0.2f;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 5)
        {
            // Level 5 triples the damage by adding twice the value; for example, 12 becomes 36.
            skillDamage += Mathf.CeilToInt(skillDamage * 2f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 2f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 2f);
        }
        else if (currentLevel == 6)
        {
            // Level 6 doubles the kill heal chance from 5% to 10%.
            healingChance = 0.1f;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        if (currentLevel == 4)
        {
            // Preview of the level 5 tripling, shown while at level 4.
            return skillDamageWithoutTempBuffs + Mathf.CeilToInt(skillDamageWithoutTempBuffs * 2f);
        }

        return base.GetSkillDamageForNextLevel();
    }

    public void ProcessServe(Transform characterTransform, CharacterStats characterStats, List<CharacterSkill> activeSkills, int stackAmount)
    {
        int numberOfEnemiesKilled = 0;
        // Integer division gives one multiplier step per full 20 stacks; for example, 45 stacks
        // gives 2 and 19 stacks gives 0.
        int damageMultiplier = stackAmount / 20;
        // The buff bonus is 5% per step beyond the first, capped by maxBuffExtraPower. For
        // example, 45 stacks gives 0.05, 120 stacks gives 0.25 capped to 0.2, and fewer than 20
        // stacks gives -0.05.
        float buffMutliplier = (damageMultiplier - 1) * 0.05f;

        if (buffMutliplier > maxBuffExtraPower)
        {
            buffMutliplier = maxBuffExtraPower;
        }

        // Colliders on these layers that have no Enemy component are skipped below.
        Collider2D[] targets = Physics2D.OverlapCircleAll(new Vector2(characterTransform.position.x, characterTransform.position.y), 2.1f, LayerMask.GetMask("Enemy", "EnemyBoss", "FieldEvent"));

        foreach (Collider2D collider in targets)
        {
            Enemy target = collider.GetComponent<Enemy>();

            if (target != null)
            {
                bool isCrit;
                Vector2 hitPosition = target.transform.position;

                // Crit chances of exactly 0 or 1 skip the random roll.
                if (characterStats.critChance == 1)
                {
                    isCrit = true;
                }
                else if (characterStats.critChance == 0)
                {
                    isCrit = false;
                }
                else
                {
                    isCrit = Random.Range(0f, 1f) < characterStats.critChance;
                }

                if (target.isBoss)
                {
                    // Bosses take half damage, halved with integer division before scaling; for
                    // example, skillDamage 15 with multiplier 3 gives 7 × 3 = 21.
                    target.DoDamageToEnemy(skillDamage / 2 * damageMultiplier, 0, characterTransform.position, isCrit, skillEffectPrefab, false, skillID);
                }
                else
                {
                    target.DoDamageToEnemy(skillDamage * damageMultiplier, 0, characterTransform.position, isCrit, skillEffectPrefab, false, skillID);
                }

                if (target.IsEnemyDead())
                {
                    (StageStatsManager.instance as ChefStageStatsManager).IncreaseAmountOfEnemiesServed(1);
                    numberOfEnemiesKilled++;

                    if (currentLevel >= 2)
                    {
                        if (Random.Range(0f, 1f) < healingChance)
                        {
                            StageManager.instance.player.HealCharacter(1);
                        }
                    }
                }
                else
                {
                    // Only survivors have the listed status effects removed.
                    target.RemoveStatusEffects(statusEffectsToRemoveAfterUse);
                }
            }
        }

        // Buffs are granted once per cast, however many enemies died.
        if (numberOfEnemiesKilled > 0)
        {
            // Strengths are raised only around these apply calls and reset to 0.1 right after, so
            // each grant starts from the same base.
            movementSpeedBuff.effectStrength = 0.1f + buffMutliplier;
            attackSpeedBuff.effectStrength = 0.1f + buffMutliplier;
            cooldownReductionBuff.effectStrength = 0.1f + buffMutliplier;

            if (currentLevel >= 3)
            {
                characterStatusEffectManager.ApplyStatusEffect(movementSpeedBuff);
                characterStatusEffectManager.ApplyStatusEffect(attackSpeedBuff);
            }

            if (currentLevel >= 4)
            {
                characterStatusEffectManager.ApplyStatusEffect(cooldownReductionBuff);
            }

            movementSpeedBuff.effectStrength = 0.1f;
            attackSpeedBuff.effectStrength = 0.1f;
            cooldownReductionBuff.effectStrength = 0.1f;
        }
    }

    public void NotifyEnemyWasKilledByServe(int stackAmount)
    {
        (StageStatsManager.instance as ChefStageStatsManager).IncreaseAmountOfEnemiesServed(1);
        // Same stack-to-bonus rule as ProcessServe; for example, 60 stacks gives (3 - 1) × 0.05 =
        // 0.1.
        float buffMutliplier = ((stackAmount / 20) - 1) * 0.05f;

        if (buffMutliplier > maxBuffExtraPower)
        {
            buffMutliplier = maxBuffExtraPower;
        }

        if (currentLevel >= 2)
        {
            if (Random.Range(0f, 1f) < healingChance)
            {
                StageManager.instance.player.HealCharacter(1);
            }
        }

        // Unlike ProcessServe, no kill count is checked here, so each call grants the buffs its
        // level allows.
        movementSpeedBuff.effectStrength = 0.1f + buffMutliplier;
        attackSpeedBuff.effectStrength = 0.1f + buffMutliplier;
        cooldownReductionBuff.effectStrength = 0.1f + buffMutliplier;

        if (currentLevel >= 3)
        {
            characterStatusEffectManager.ApplyStatusEffect(movementSpeedBuff);
            characterStatusEffectManager.ApplyStatusEffect(attackSpeedBuff);
        }

        if (currentLevel >= 4)
        {
            characterStatusEffectManager.ApplyStatusEffect(cooldownReductionBuff);
        }

        movementSpeedBuff.effectStrength = 0.1f;
        attackSpeedBuff.effectStrength = 0.1f;
        cooldownReductionBuff.effectStrength = 0.1f;
    }
}
