/*
 * Ground anchor that owns a list of connecting threads. It spawns new threads from its origin
 * point, hands threads to a Seamstress player and summons lightning bolts at its position. Threads
 * register this needle in their groundNeedles list when created or attached. They report back
 * through NotifyExpiredThread, which prunes the list and destroys the needle once no thread is
 * left. threads[0] is treated as the initial thread and the last entry as the most recently added
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundNeedle : MonoBehaviour
{
    //Public Variables
    public List<ConnectingThread> threads = new List<ConnectingThread>();
    public Transform connectingThreadsOriginPoint;
    public GameObject connectingThreadPrefab;
    public GameObject lightningBoltPrefab;

    /// <summary>
    /// Only the first thread is re-pointed; an empty list or a destroyed first entry leaves
    /// everything untouched.
    /// </summary>
    public void DefineInitialThreadConnectingPoint(Transform connectingPoint, float yOffset)
    {
        if(threads.Count > 0)
        {
            if(threads[0] != null)
            {
                threads[0].DefineConnectingPoint(connectingPoint, yOffset);
            }
        }
    }

    /// <summary>
    /// The new thread is parented to this needle. It starts at the origin point with no vertical
    /// offset and ends at the given point plus yOffset. It is appended, so
    /// ConnectLastThreadToPlayer picks it next.
    /// </summary>
    public void CreateNewThread(Transform connectingPoint, float yOffset)
    {
        GameObject newThread = Instantiate(connectingThreadPrefab, transform);
        ConnectingThread threadScript = newThread.GetComponent<ConnectingThread>();
        threadScript.transform.position = connectingThreadsOriginPoint.position;
        threadScript.DefineOriginPoint(connectingThreadsOriginPoint, 0);
        threadScript.DefineConnectingPoint(connectingPoint, yOffset);
        threadScript.groundNeedles.Add(this);
        threads.Add(threadScript);
    }

    /// <summary>
    /// Attaches an existing thread by making this needle's origin its far end, then records the
    /// link on both the thread and the needle.
    /// </summary>
    public void ConnectThreadToNeedle(ConnectingThread thread)
    {
        thread.DefineConnectingPoint(connectingThreadsOriginPoint, 0);
        thread.groundNeedles.Add(this);
        threads.Add(thread);
    }

    /// <summary>
    /// Expects at least one thread in the list. For any character class other than Seamstress
    /// nothing happens.
    /// </summary>
    public void ConnectInitialThreadToPlayer()
    {
        if(StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            ((Seamstress)StageManager.instance.player).ConnectThread(threads[0]);
        }
    }

    public void ConnectLastThreadToPlayer()
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            ((Seamstress)StageManager.instance.player).ConnectThread(threads[threads.Count - 1]);
        }
    }

    /// <summary>
    /// Spawns a bolt at the needle and passes damage, crit chance and the super flag, together with
    /// static electricity data read from the player.
    /// </summary>
    public void CallLightningBolt(int damage, bool isSuperLightningBolt, float critChance, int skillID)
    {
        GameObject actualLightningBolt = Instantiate(lightningBoltPrefab, transform.position, Quaternion.identity);
        WeaverLightningBolt lightningBoltScript = actualLightningBolt.GetComponent<WeaverLightningBolt>();

        //Get info about static electricity
        Seamstress seamstressPlayer = StageManager.instance.player.GetComponent<Seamstress>();
        // These defaults apply when the player has no Seamstress component or has not learned
        // static energy: no static electricity and a zero delay range.
        bool isStaticElectricityActive = false;
        float delayTimeRange = 0;
        if (seamstressPlayer != null)
        {
            if (seamstressPlayer.IsStaticEnergyLearned())
            {
                isStaticElectricityActive = true;

                // The delay range grows with the static energy level, from 0.3 at level 1 to 0.5
                // at level 3. Any other level leaves it at 0 while still marking static
                // electricity active.
                switch (seamstressPlayer.GetStaticEnergyLevel())
                {
                    case 1:
                        delayTimeRange = 0.3f;
                        break;
                    case 2:
                        delayTimeRange = 0.4f;
                        break;
                    case 3:
                        delayTimeRange = 0.5f;
                        break;
                }
                
            }
        }

        lightningBoltScript.DefineParameters(damage, critChance, isSuperLightningBolt, isStaticElectricityActive, delayTimeRange);
        // skillID is set on the bolt's collider after DefineParameters, so its hits are attributed
        // to the casting skill.
        lightningBoltScript.skillDamageCollider.skillID = skillID;

        //Progress mission
        ((SeamstressStageStatsManager)StageStatsManager.instance).IncreaseAmountOfLightningBoltsSummoned(1);
    }

    /// <summary>
    /// threadID is compared with each thread's Transform instance ID. Walking backward keeps
    /// indices valid while removing, and entries already destroyed are dropped as well. For
    /// example, with threads [A, null, B] and B's ID, only A remains.
    /// </summary>
    public void NotifyExpiredThread(int threadID)
    {
        for(int k = threads.Count - 1; k >= 0; k--)
        {
            if(threads[k] != null)
            {
                if(threads[k].transform.GetInstanceID() == threadID)
                {
                    threads.RemoveAt(k);
                }
            }
            else
            {
                threads.RemoveAt(k);
            }
            
        }

        // The needle lives only as long as it holds at least one thread.
        if(threads.Count == 0)
        {
            Destroy(gameObject);
        }
    }
}
