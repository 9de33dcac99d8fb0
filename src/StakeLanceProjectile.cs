/*
 * Passes damage values to its SkillDamageCollider and plays one of two sounds, depending on
 * whether it is the impact stake.
 */
using UnityEngine;

public class StakeLanceProjectile : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;

    public GameObject impactWavePrefab;
    public SoundEffectsManager soundEffectsManager;

    private bool shouldSpawnImpactWave;

    public void DefineParameters(int damage, float knockbackStrength, float critChance, GameObject damageEffect, bool _shouldSpawnImpactWave)
    {
        // The final true argument is passed for every stake, big or small.
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, damageEffect, true);
        // Keeps the impact flag that also picked the sound below.
        shouldSpawnImpactWave = _shouldSpawnImpactWave;
        if (shouldSpawnImpactWave)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Stake_Lance_Big");
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Stake_Lance");
        }
    }

    public void SpawnImpactWave()
    {
    }
}
