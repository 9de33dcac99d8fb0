/*
 * Holds one enemy in place for a tree statue by stunning it and making its body kinematic.
 * AttackEnemy plays the Attack animation; HitEnemy deals the damage, rolls for a heal and applies
 * bleed; StopEmbrace frees the enemy.
 */
using UnityEngine;

public class NatureEmbraceRoot : MonoBehaviour
{
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;
    Enemy embracedEnemy;
    private int damage;
    private float critChance;
    private float healChance;
    private GameObject damageEffect;
    private BleedingDebuff bleedingDebuff;
    void Update()
    {
    }
    public void EmbraceEnemy(Enemy _embracedEnemy, BleedingDebuff _bleedingDebuff, int _damage, float _critChance, GameObject _damageEffect, float _healChance) {
        embracedEnemy = _embracedEnemy;
        // With no enemy, the root removes itself at once and sets nothing else.
        if (embracedEnemy == null) {
            Destroy(gameObject);
            return;
        }
        embracedEnemy.StunEnemy();
        // Making the body kinematic stops forces such as knockback from moving the held enemy;
        // StopEmbrace reverts this.
        embracedEnemy.GetComponent<Rigidbody2D>().isKinematic = true;
        healChance = _healChance;
        damage = _damage;
        critChance = _critChance;
        damageEffect = _damageEffect;
        bleedingDebuff = _bleedingDebuff;
    }
    public void UpdateRootDamage(int skillDamage) {
        damage = skillDamage;
    }
    public void AttackEnemy()
    {
        if (embracedEnemy == null)
        {
            return;
        }
        animator.Play("Attack");
    }
    void HitEnemy()
    {
        if (embracedEnemy != null)
        {
            bool isCrit;
            // Exact values of 0 and 1 skip the roll; otherwise a roll in the range 0 to 1 that
            // falls below the chance is a crit, so 0.25 crits about one hit in four.
            if (critChance == 1)
            {
                isCrit = true;
            }
            else if (critChance == 0)
            {
                isCrit = false;
            }
            else
            {
                float randomNumber = Random.Range(0f, 1f);
                isCrit = (randomNumber < critChance) ? true : false;
            }
            embracedEnemy.DoDamageToEnemy(damage, 0, transform.position, isCrit, damageEffect, true, skillDamageCollider.skillID, false, false);
            float randomHealNumber = Random.Range(0f, 1f);
            if (randomHealNumber < healChance)
            {
                // Heals one point with probability healChance.
                StageManager.instance.player.HealCharacter(1);
            }
            if (embracedEnemy != null)
            {
                embracedEnemy.ApplyStatusEffect(bleedingDebuff);
            }
        }
    }
    public void StopEmbrace()
    {
        animator.Play("Stop");
        // The Stop animation plays even when the enemy is already gone.
        if (embracedEnemy == null)
        {
            return;
        }
        embracedEnemy.GetComponent<Rigidbody2D>().isKinematic = false;
        embracedEnemy.RemoveStun();
    }
}
