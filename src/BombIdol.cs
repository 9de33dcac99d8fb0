/*
 * A placed bomb that, once configured, waits for SpawnExplosion, then creates one damaging
 * explosion and removes itself. DefineParameters stores the damage stats and skill ID, picks the
 * fast or normal spawn sound, and counts the placement in the stage stats. At max level the
 * explosion also applies the ignite debuff.
 */
using FMODUnity;
using UnityEngine;

public class BombIdol : MonoBehaviour
{
    public GameObject explosionPrefab;
    public Transform explosionSpawnPoint;
    public GameObject damageEffect;
    public Animator animator;
    public IgniteDebuff igniteDebuff;
    public SoundEffectsManager soundEffectsManager;

    int skillDamage;
    float skillKnockback;
    float critChance;
    bool fasterExplosionActivated;
    bool isMaxLevel;
    int skillID;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, bool _isMaxLevel, bool _fasterExplosionActivated, int _skillID)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        isMaxLevel = _isMaxLevel;
        fasterExplosionActivated = _fasterExplosionActivated;
        skillID = _skillID;

        if (fasterExplosionActivated)
        {
            // Sets the animator float explodeSpeed to 2 for the faster-explosion upgrade.
            animator.SetFloat("explodeSpeed", 2f);
            soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Bomb_Spawn_Fast");
        } else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Bomb_Spawn");
        }
        (StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfIconsPlaced(1);
    }

    public void SpawnExplosion()
    {
        SkillDamageCollider explosion = Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
        explosion.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect);
        // Copies the skill ID so hits are credited to the bomb's skill.
        explosion.skillID = skillID;
        soundEffectsManager.PlaySound("event:/SFX/Player/Fire_Explosion");

        if (isMaxLevel)
        {
            explosion.SetStatusEffect(igniteDebuff, 1f, false);
        }
        // The bomb destroys itself right after spawning, so each bomb makes one explosion.
        Destroy(gameObject);
    }
}
