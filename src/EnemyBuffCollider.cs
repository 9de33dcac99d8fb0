/*
 * Applies every listed status effect to each object tagged Enemy that enters this trigger,
 * optionally skipping bosses.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBuffCollider : MonoBehaviour
{
    public List<StatusEffect> statusEffects = new List<StatusEffect>();

    public bool shouldNotBuffBoss;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();

            if (shouldNotBuffBoss && enemy.isBoss)
            {
                return;
            }

            if (statusEffects.Count > 0)
            {
                for (int i = 0; i < statusEffects.Count; i++)
                {
                    // The status effect manager ignores an effect whose name the enemy already
                    // carries, so entering again does not stack it.
                    enemy.ApplyStatusEffect(statusEffects[i]);
                }
            }
        }
    }
}
