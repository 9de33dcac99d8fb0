/*
 * Controls a lightning rod that stays idle until CanAttack starts its attack animation, particles
 * and loop sound. Once active, it toggles its damage collider every damageIntervals until duration
 * ends, then destroys its threads and plays Stop, or destroys itself if it has no animator.
 * CreateNewThread attaches a stunning LaserShotAttack child running from the origin point to a
 * target found by the voltaic checker. The threads list is updated on vial damage upgrades and
 * pruned through NotifyExpiredThread.
 */
using UnityEngine;
using System.Collections.Generic;
using FMODUnity;

public class LightningRodReaction : DamageOverTimeAttack, IReactToVialSkill
{
    public Transform connectingThreadsOriginPoint;
    public GameObject connectingThreadPrefab;
    


    private float currentVialDamageIncrease;
    private float currentVialSizeIncrease;
    /// <summary>
    /// Stays false until CanAttack is called. Update does nothing before then, so elapsedTime and
    /// duration only start counting once the attack begins.
    /// </summary>
    private bool canAttack;

    public List<LaserShotAttack> threads = new List<LaserShotAttack>();
    

    private void Update()
    {
         if(canAttack)
        {
            elapsedTime += Time.deltaTime;
            
            currentDamageElapsedTime += Time.deltaTime;
            if (elapsedTime < duration)
            {
                if (currentDamageElapsedTime > damageIntervals)
                {
                    currentDamageElapsedTime = 0;
                    damageCollider.enabled = !damageCollider.enabled;
                }
            }
            else
            {
                this.soundEffectsManager.StopLoopSound();
                if (animator != null)
                {
                    soundEffectsManager.StopLoopSound();
                    animator.Play("Stop");
                    damageCollider.enabled = false;
                    // Threads are destroyed explicitly only on the animator path; without an
                    // animator they go along with the rod because they are its children.
                    DestroyThreads();
                }
                else
                {

                    Destroy(gameObject);
                }
            }
        }        
    }

    public void CanAttack()
    {
        canAttack = true;
        animator.Play("Attack");
        particle.gameObject.SetActive(true);
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Sewvia/Shocking_Threads");
    }

    public void CreateNewThread(Transform connectingPoint, float yOffset)
    {
        // Parenting to the rod means the thread moves with it and is destroyed with it, and its
        // position is then set to the origin point.
        LaserShotAttack laserShotAttack = Instantiate(connectingThreadPrefab, transform).GetComponent<LaserShotAttack>();
        laserShotAttack.transform.position = connectingThreadsOriginPoint.position;
        laserShotAttack.DefineOriginPoint(connectingThreadsOriginPoint, 0);
        laserShotAttack.DefineConnectingPoint(connectingPoint, yOffset);
        // Uses the rod's current damage field, so threads created after an upgrade start at the
        // raised value.
        laserShotAttack.DefineParameters(this.damage, this.critChance);
        
        threads.Add(laserShotAttack);
    }

    public void IncreaseSkillSize(float sizeMultiplier, float maxSizeIncrease)
    {
        if (currentVialSizeIncrease >= maxSizeIncrease)
            return;

        transform.localScale = transform.localScale + (transform.localScale * sizeMultiplier);

        currentVialSizeIncrease += sizeMultiplier;
    }

    public void IncreaseSkillDamage(float damageMultiplier, float maxDamageIncrease)
    {
        if (currentVialDamageIncrease >= maxDamageIncrease)
           return;

        // This raises the damage field itself, so 20 with 0.25 becomes 20 + ceil(5) = 25. The new
        // value then goes to the collider and to every live thread.
        damage += Mathf.CeilToInt(damage*damageMultiplier);

        skillDamageCollider.UpdateDamage(damage);

        // Adds the multiplier, so increases apply until their sum reaches the cap.
        currentVialDamageIncrease += damageMultiplier;

        for(int i = 0; i < threads.Count; i++)
        {
            if(threads[i] != null)
                threads[i].DefineParameters(damage, critChance);
        }
    }

    private void DestroyThreads()
    {
        for(int i = 0; i < threads.Count; i++)
        {
            if(threads[i] != null)
                Destroy(threads[i].gameObject);
        }
    }

    /// <summary>
    /// Walks backwards so RemoveAt never shifts entries not yet visited. It removes the thread
    /// whose transform ID matches and any destroyed entries, which compare equal to null under
    /// Unity's object equality.
    /// </summary>
    public void NotifyExpiredThread(int threadID)
    {
        for (int i = threads.Count - 1; i >= 0 ; i--)
        {
            if (threads[i] != null)
            {
                if (threads[i].transform.GetInstanceID() == threadID)
                    threads.RemoveAt(i);
            }
            else
            {
                threads.RemoveAt(i);
            }
        }
    }    
}
