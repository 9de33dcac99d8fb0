/*
 * Damage collider for the Serve skill, whose damage grows with the stack count. DefineParameters
 * sets damage from that count. DoDamage hits enemies that enter the trigger, halves damage on
 * bosses and tells Serve when a hit kills.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServeDamageCollider : SkillDamageCollider
{
    protected int currentStackAmount;
    protected Serve serveRef;
    public List<string> statusEffectsToRemoveAfterUse = new List<string>();

    new public void DefineParameters(float _critChance, int stackAmount, Serve _serveRef) {

        serveRef = _serveRef;
        currentStackAmount = stackAmount;

        // Calculates skill damage based on amount of stacks
        int multiplier = stackAmount / 20;
        // Integer division: fewer than 20 stacks gives 0 damage, and 45 stacks gives twice
        // serveRef.skillDamage.
        damage = serveRef.skillDamage * multiplier;

        critChance = _critChance;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Enemy")) {

            Enemy enemy = collision.GetComponent<Enemy>();
            DoDamage(enemy);
        }
    }

    public override void DoDamage(Enemy enemy) {
        bool isCrit;
        // Exact values of 0 and 1 skip the random roll.
        if (critChance == 1) {
            isCrit = true;
        }
        else if (critChance == 0) {
            isCrit = false;
        }
        else {
            isCrit = Random.Range(0f, 1f) < critChance ? true : false;
        }

        TryToApplyStatus(enemy);

        if (enemy.isBoss) {
            // Bosses take half damage, rounded down, e.g. 25 becomes 12.
            enemy.DoDamageToEnemy(damage / 2, knockbackStrength, new Vector2(this.transform.position.x, this.transform.position.y), isCrit, weaponHitEffect, shouldHitEffectRotate, skillID);
        }
        else {
            enemy.DoDamageToEnemy(damage, knockbackStrength, new Vector2(this.transform.position.x, this.transform.position.y), isCrit, weaponHitEffect, shouldHitEffectRotate, skillID);
        }

        TryToApplyStatusAfterDamage(enemy);

        // Lets serve script know that an enemy used its damaging skill after giving a final blow
        if (enemy.IsEnemyDead()) {
            serveRef.NotifyEnemyWasKilledByServe(currentStackAmount);
        }
        else {
            // Enemies that survive lose the statuses named in statusEffectsToRemoveAfterUse.
            enemy.RemoveStatusEffects(statusEffectsToRemoveAfterUse);
        }
    }

}
