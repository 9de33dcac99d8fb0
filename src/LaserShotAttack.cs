/*
 * Draws a stunning thread between two points every frame. When destroyed, it tells each lightning
 * rod in its list its transform's instance ID so the rod can drop it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserShotAttack : ConnectingThread {
    public List<LightningRodReaction> lightningRods = new List<LightningRodReaction>();

    private void OnDestroy()
    {
        for(int i = 0; i < lightningRods.Count; i++)
        {
            lightningRods[i].NotifyExpiredThread(this.transform.GetInstanceID());
        }
    }

    private void Update()
    {
        AdjustThread();
    }


    public void DefineParameters(int damage, float _critChance)
    {
        // Copying the stun debuff keeps each thread's effect separate, and every call to this
        // method makes a fresh copy.
        stunDebuff = Instantiate(stunDebuff);

        skillDamageCollider.SetAttributes(damage, 0, _critChance, true);
        skillDamageCollider.SetStatusEffect(stunDebuff, 1);
    }
}
