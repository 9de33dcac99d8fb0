/*
 * Every third weapon attack picks one random enemy or boss within two units of the player. It
 * spawns a claw there that deals weapon damage and always applies a bleed copy. If no enemy is in
 * range, that third attack is spent with no effect.
 */
using System;
using UnityEngine;

public class GrilledMoleSteak : FoodRecipe
{
    /*
    * Every 3 attacks create an attack that Bleeds enemy
    */ 

    public GameObject clawAttackPrefab;
    public BleedingDebuff bleedingDebuff;

    int attackCounter;

    public override void ApplyFoodEffectToCharacter()
    {
        attackCounter = 0;
    }

    public override void ReactToWeaponAttack()
    {
        base.ReactToWeaponAttack();

        attackCounter++;
        if(attackCounter >= 3)
        {
            attackCounter = 0;

            // Searches both the Enemy and EnemyBoss layers, so bosses can be targeted too.
            Collider2D[] entitiesInSensor = Physics2D.OverlapCircleAll(StageManager.instance.player.transform.position, 2.0f, LayerMask.GetMask("Enemy", "EnemyBoss"));

            if(entitiesInSensor.Length != 0)
            {
                // The integer overload of Range excludes its upper bound, so the index always
                // falls inside the array.
                int randomIndex = UnityEngine.Random.Range(0, entitiesInSensor.Length);
                GameObject clawObject = Instantiate(clawAttackPrefab, entitiesInSensor[randomIndex].transform.position, Quaternion.identity);

                SkillDamageCollider clawScript = clawObject.GetComponent<SkillDamageCollider>();

                clawScript.SetAttributes(StageManager.instance.player.GetPlayerWeaponDamage(false), 0, StageManager.instance.player.GetPlayerCritChance(), true);
                // Each claw gets its own instantiated debuff instead of the asset.
                clawScript.SetStatusEffect(Instantiate(bleedingDebuff), 1, true);
            }
        }
    }
}
