/*
 * Handles what a sculpt impact hitbox touches. Enemies take damage, and for wood impacts with
 * splinter plague learned, a killing hit spawns an explosion. Breakable events break. A statue hit
 * can start a chain reaction that sculpts it.
 */
using UnityEngine;

public class SculptImpactDamageCollider : SkillDamageCollider
{
    public bool isChainReactionSculpt;
    public bool isMarbleVersion;
    public GameObject splinterPlagueExplosionPrefab;
    Sculptor sculptor;

    void Start()
    {
        // For other classes, sculptor stays null, which turns off every Sculptor-only branch
        // below.
        if(StageManager.instance.player.characterClass == CharacterClass.Sculptor)
        {
            sculptor = (StageManager.instance.player as Sculptor);
        }
    }
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            Vector3 positionOfExplosion = enemy.transform.position;
            DoDamage(enemy);

            // Death is checked after DoDamage, so only the killing hit spawns the explosion, with
            // this collider's damage and crit but no knockback.
            if (!isMarbleVersion && sculptor != null && sculptor.splinterPlagueLearned && enemy.IsEnemyDead())
            {
                GameObject splinterPlagueExplosion = Instantiate(splinterPlagueExplosionPrefab, positionOfExplosion, Quaternion.identity);
                SkillDamageCollider splinterPlagueExplosionDamageCollider = splinterPlagueExplosion.GetComponent<SkillDamageCollider>();

                splinterPlagueExplosionDamageCollider.SetAttributes(damage, 0f, critChance, weaponHitEffect, true);
            }
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
        // This is a separate if, so every tag is checked. The cooldown starts before sculpting,
        // which blocks further chain hits until it ends.
        if (!isChainReactionSculpt
                    && collision.CompareTag("Statue") 
                    && sculptor != null
                    && sculptor.sculptChainReactionLearned 
                    && !sculptor.IsSculptReactionOnCooldown())
        {
            sculptor.StartSculptChainReactionCooldown();
            collision.GetComponent<SculptorStatue>().SculptStatue(1, damage, critChance, transform.eulerAngles, sculptor.GetChiselImpactLevel(), knockbackStrength, true, skillID, 0f, 0f, 1f);
        }
    }
    
}
