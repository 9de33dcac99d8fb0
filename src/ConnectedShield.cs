/*
 * A status effect that shields an enemy for as long as it stays linked to other living enemies.
 * ApplyEffect puts a shield visual on the target. It then picks up to connectionAmount other
 * colliders on the Enemy layer as anchors and draws a thread from the target to each one. Each
 * ProcessEffectTime call destroys threads whose anchor is dead or gone, and removes the effect
 * once no linked anchor is alive. shieldAnchors and shieldThreads are filled together, so index i
 * in one always pairs with index i in the other.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ConnectedShieldBuff", menuName = "Game/StatusEffect/ConnectedShieldBuff")]
public class ConnectedShield : StatusEffect
{
    /// <summary>
    /// Upper limit on anchors taken in ApplyEffect; fewer are linked if fewer other enemies are
    /// found.
    /// </summary>
    public int connectionAmount = 1;
    [SerializeField]
    protected List<Enemy> shieldAnchors = new List<Enemy>();
    [SerializeField]
    protected List<ShieldConnectionThread> shieldThreads = new List<ShieldConnectionThread>();
    public GameObject connectedShieldPrefab, connectedShieldThreadPrefab;

    protected GameObject shieldEffect;

    public override void ProcessEffectTime()
    {
        // Starts true and is cleared by any living anchor that still has a thread. With no anchors
        // the loop never runs, so the effect is removed on the first call.
        bool hasToRemoveShield = true;
        for (int i = 0; i < shieldAnchors.Count; i++)
        {
            // A null thread marks a link broken in an earlier call; it is skipped and never keeps
            // the shield up.
            if (shieldThreads[i] != null)
            {
                // Unity's == also reports a destroyed anchor as null, so a despawned enemy takes
                // this else branch.
                if (shieldAnchors[i] != null)
                {
                    if (!shieldAnchors[i].IsEnemyDead())
                    {
                        hasToRemoveShield = false;
                    }

                    else
                    {
                        Destroy(shieldThreads[i].gameObject);
                        shieldThreads[i] = null;
                    }
                }

                else
                {
                    Destroy(shieldThreads[i].gameObject);
                    shieldThreads[i] = null;
                }
            }
        }

        if (hasToRemoveShield)
        {
            RemoveEffect();
        }
    }

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        shieldEffect = Instantiate(connectedShieldPrefab, target.transform);
        // A radius of 10000 reaches any enemy within that distance. Which enemies become anchors
        // depends on the order the query returns them in.
        Collider2D[] myEnemies = Physics2D.OverlapCircleAll(target.transform.position, 10000f, LayerMask.GetMask("Enemy"));
        // The target itself is on the Enemy layer, so the results can be non-empty with no other
        // enemy. That leaves zero anchors, and the next ProcessEffectTime removes the effect.
        if (myEnemies.Length > 0)
        {
            // Takes up to connectionAmount of the enemies found, skipping the target itself.
            for (int i = 0, added = 0; i < myEnemies.Length && added < connectionAmount; i++)
            {
                Enemy myAnchor = myEnemies[i].GetComponent<Enemy>();
                if (myAnchor == _target)
                {
                    continue;
                }
                added++;
                shieldAnchors.Add(myAnchor);
                GameObject myThread = Instantiate(connectedShieldThreadPrefab, target.transform.position, Quaternion.identity);
                ShieldConnectionThread myThreadScript = myThread.GetComponent<ShieldConnectionThread>();
                myThreadScript.DefineOriginPoint(target.transform, 0.16f);
                myThreadScript.DefineConnectingPoint(myAnchor.transform, 0.16f);
                shieldThreads.Add(myThreadScript);
            }
        }
        else
        {
            RemoveEffect();
        }
    }

   public override void RemoveEffect()
   {
      base.RemoveEffect();
      // The break sound is played from the shield visual just before it is destroyed.
      hasFinished = true;
      shieldEffect.GetComponent<SoundEffectsManager>().PlaySound("event:/SFX/Enemies/Dark_Cleric/Shield_Break");
      Destroy(shieldEffect);
   }
}
