/*
 * Damage over time. While the effect runs, every damageInterval seconds it either spawns an
 * electric explosion at the enemy target, using the player's crit chance, or, when the target is a
 * Character, damages that character directly.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StaticDebuff", menuName = "Game/StatusEffect/StaticDebuff")]
public class StaticDebuff : StatusEffect
{
    public int damage;
    public float damageInterval;
    public GameObject electricExplosionPrefab;
    private float damageElapsedTime;

    public override void ProcessEffectTime()
    {
        base.ProcessEffectTime();

        if (!hasFinished)
        {
            damageElapsedTime += Time.deltaTime;

            // The check is strictly greater than, and the timer resets to zero, so any time past
            // the interval is dropped. With an interval of 0.5 and frames of 0.2, hits land at
            // 0.6s and 1.2s.
            if (damageElapsedTime > damageInterval)
            {
                damageElapsedTime = 0.0f;
                if (target != null)
                {
                    SkillDamageCollider electricObject = Instantiate(
                        electricExplosionPrefab,
                        target.transform.position,
                        Quaternion.identity
                    ).GetComponent<SkillDamageCollider>();
                    electricObject.SetAttributes(
                        damage,
                        0.1f,
                        StageManager.instance.player.GetPlayerCritChance(),
                        true
                    );
                    electricObject.transform.localScale *= 1.5f;
                }
                else if (character != null)
                {
                    character.DoDamageToCharacter(damage, character.transform.position, 0.0f);
                }
            }
        }
    }
}
