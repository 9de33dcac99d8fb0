/*
 * Damage trigger for a thread-cutting skill. Enemies take the normal collider damage, and
 * connecting threads are cut at double damage with the curse settings stored by
 * DefineThreadCutParameters. Special events are broken. DefineThreadCutParameters must run before
 * a thread is hit, or the curse fields keep their defaults of false, 0 and 0.
 */
using System;
using TMPro;
using UnityEngine;

public class CuttingExcellenceSkillCollider : SkillDamageCollider
{
    private bool shouldCauseCurse;
    private float curseChance;
    private int curseDamage;

    public void DefineThreadCutParameters(bool _shouldCauseCurse, float _curseChance, int _curseDamage)
    {
        shouldCauseCurse = _shouldCauseCurse;
        curseChance = _curseChance;
        curseDamage = _curseDamage; 
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();

            DoDamage(enemy);

            return;
        }

        if (collision.CompareTag("ConnectingThread"))
        {
            // Damage is doubled for threads, so 10 becomes 20. The curse flag, chance and damage
            // are passed to the thread unchanged, together with the skill ID.
            collision.GetComponent<ConnectingThread>().CutThread(damage * 2, critChance, weaponHitEffect, 
                shouldCauseCurse, curseChance, curseDamage, skillID);

            //Progress mission
            ((SeamstressStageStatsManager)StageStatsManager.instance).IncreaseAmountOfThreadsCut(1);

            return;
        }

        if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }
}
