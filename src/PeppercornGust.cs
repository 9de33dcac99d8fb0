/*
 * Pepper burst that damages and applies the spiced effect only during its first tenth of a second,
 * then stays until one second has passed before destroying itself. The spawner calls
 * DefineParameters to set up the damage collider, and the poof sound plays on Start.
 */
using UnityEngine;

public class PeppercornGust : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public Collider2D damageCollider;
    public GameObject damageEffect;
    public StatusEffect spicedStatusEffect;
    public SoundEffectsManager soundEffectsManager;

    float elapsedTime;

    float attackDuration = 0.1f;
    float fullDuration = 1f;

    int skillDamage;
    float skillKnockback;
    float critChance;

    private void OnDisable() {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy() {
        soundEffectsManager.StopLoopSound();
    }
    private void Start() {
        soundEffectsManager.PlaySound("event:/SFX/Player/Chef/Pepper_Poof");
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;

        if(elapsedTime > attackDuration) {
            // Disabling the collider after attackDuration limits hits to the opening burst, while
            // the object itself remains until fullDuration.
            damageCollider.enabled = false;
        }
        if(elapsedTime > fullDuration) {
            Destroy(this.gameObject);
        }
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance) {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        skillDamageCollider.SetStatusEffect(spicedStatusEffect, 1, false);
    }
}
