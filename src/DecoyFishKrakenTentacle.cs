/*
 * A single kraken tentacle whose animations are controlled by three public flags: isSpawning until
 * SpawnFinished, isAttacking between Attack and AttackFinished, and isLeaving after
 * DestroyTentacle. DecoyFishTentacleAttackRadius reads these flags before asking for an attack.
 */
using UnityEngine;

public class DecoyFishKrakenTentacle : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public Animator animator;
    private bool isInitialized;

    public bool isLeaving;
    public bool isSpawning = true;
    public bool isAttacking;


    public void DefineParameters(int damage, float critChance)
    {
        skillDamageCollider.SetAttributes(damage, 0f, critChance, true);
        isInitialized = true;
    }

    public void DestroyTentacle()
    {
        isLeaving = true;
        animator.Play("Leave", 0, 0f);
    }

    public void Attack()
    {
        if (!isAttacking)
        {
            isAttacking = true;
            animator.Play("Attack");
        }
    }

    void AttackFinished()
    {
        isAttacking = false;
    }

    void SpawnFinished()
    {
        isSpawning = false;
    }
}
