/*
 * A single spear strike of the Stress Test skill. DefineParameters gives the strike's collider its
 * damage, plays the animation for the current augment, and for water also spawns a wave at half
 * damage. It plays the strike sound with the augment as a parameter.
 */
using UnityEngine;

public class SpearStressTestAttack : MonoBehaviour
{
    public Animator animator;
    public ForgedWeaponDamageCollider damageCollider;
    public GameObject fireAreaPrefab;
    public GameObject waterWavePrefab;
    public SoundEffectsManager soundEffectsManager;
    
    private int damage;
    private float critChance;

    public void DefineParameters(int _damage, float knockback, float _critChance, ElementalAugmentType augmentType)
    {
        damage = _damage;
        critChance = _critChance;
        damageCollider.SetAttributes(damage, knockback, critChance);

        // With no augment, none of the cases match, so no animation is played and nothing extra
        // spawns.
        switch (augmentType)
        {
            case ElementalAugmentType.Fire:
                animator.Play("Fire");
                break;
            case ElementalAugmentType.Wind:
                animator.Play("Wind");
                break;
            case ElementalAugmentType.Water:
                animator.Play("Water");
                MultipleColliderBurstAttack wave = Instantiate(waterWavePrefab, transform.position, Quaternion.identity).GetComponent<MultipleColliderBurstAttack>();
                // The wave deals half damage with integer division, so 25 damage gives 12. The
                // wave is rotated to match the strike.
                wave.DefineParameters(damage / 2, 0, critChance);
                wave.transform.eulerAngles = transform.eulerAngles;
                break;
        }
        // The augment's enum value is sent as the "Element" sound parameter.
        soundEffectsManager.PlaySoundWithParameter("event:/SFX/Player/Hanvilton/StressTest_Spear", "Element", (int)augmentType);
    }

    private void SpawnFireArea()
    {
        // Spawns a fire area with half the strike damage, rotated to match the strike.
        DamageOverTimeAttack fireArea = Instantiate(fireAreaPrefab, transform.position, Quaternion.identity).GetComponent<DamageOverTimeAttack>();
        fireArea.DefineParameters(damage / 2, 0f, critChance, 3.2f, 1, 0.5f);
        fireArea.transform.eulerAngles = transform.eulerAngles;
    }
}
