/*
 * Turns an enemy projectile into a timed puddle: once ActivatePuddle enables the puddle collider,
 * Update counts time and, past timeToDisappear, strips the puddle's debuff, disables the collider
 * and plays Finish.
 */
using UnityEngine;
using UnityEngine.Localization;

public class BlobBomb : EnemyProjectile
{
    private bool isPuddleActive;

    public Collider2D puddleColliderArea;
    public BlobBombPuddle puddle;


    void Awake()
    {
        InitializeProjectile();
    }

    void Update()
    {
        
        if(isPuddleActive)
        {
            elapsedTime += Time.deltaTime;

            if(elapsedTime > timeToDisappear)
            {
                isPuddleActive = false;
                // The debuff comes off first, so a player still standing inside keeps no effect
                // once the puddle ends.
                puddle.ClearList();
                puddleColliderArea.enabled = false;
                animator.Play("Finish");
            }
        }
    }

    private void ActivatePuddle()
    {
        puddleColliderArea.enabled = true;
        isPuddleActive = true;
    }
}
