/*
 * A summoned attacker with a timed lifetime. Update counts up to duration and then starts Leave,
 * but waits while an attack is playing. Attack starts at most one attack at a time until
 * AttackFinished clears the flag, and SpawnFinished clears isSpawning.
 */
using UnityEngine;

public class PlayerSummon : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public float duration;
    public Animator animator;
    public bool isSpawning = true;


    bool isInitialized;
    public bool isLeaving;
    public bool isAttacking;
    float elapsedTime;

    public void DefineParameters(int damage, float critChance, float _duration)
    {
        skillDamageCollider.SetAttributes(damage, 0, critChance, true);
        duration = _duration;
        isInitialized = true;
    }

    private void Update()
    {
        if(!isLeaving)
        {
            elapsedTime += Time.deltaTime;

            // Expiry is postponed while isAttacking is set, so a summon never leaves in the middle
            // of an attack.
            if(elapsedTime > duration && !isAttacking)
            {
                DestroyTentacle();
            }            
        }                
    }

    public void DestroyTentacle()
    {
        isLeaving = true;
        // Restarts Leave from its first frame on layer 0. Setting isLeaving first stops Update
        // from calling this again.
        animator.Play("Leave", 0, 0);
    }

    public void Attack()
    {
        if(!isAttacking)
        {
            isAttacking = true;
            animator.Play("Attack");
        }
    }

    private void AttackFinished()
    {
        isAttacking = false;
    }

    private void SpawnFinished()
    {
        isSpawning = false;
    }
}
