/*
 * Fires a burst projectile from just above the character, aimed along the cast direction, and
 * spends one of a limited number of uses per cast. Level-ups add uses, enable bleed, then weakness
 * and a larger projectile. The flags and chances set there are copied onto each new projectile's
 * damage collider. When the uses run out, the counter refills to numberOfUses and the skill enters
 * cooldown.
 */
using UnityEngine;

public class AzureClaws : ElixirSkill
{
    public GameObject skillPrefab;
    public BleedingDebuff bleedingDebuff;
    public WeakDebuff weakDebuff;
    private bool shouldCauseWeak;
    private bool shouldCauseBleed;
    private float bleedChance = 0.35f;
    private float weakChance = 0.5f;
    private float sizeMultiplier = 1f;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        // Replaces the assigned debuffs with clones, so later changes stay on this skill's own
        // copies.
        bleedingDebuff = Instantiate(bleedingDebuff);
        weakDebuff = Instantiate(weakDebuff);
    }
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2) {
            IncreaseNumberOfUses(1);
        } else if (currentLevel == 3) {
            shouldCauseBleed = true;
        } else if (currentLevel == 4) {
            IncreaseNumberOfUses(1);
        } else {
            shouldCauseWeak = true;
            sizeMultiplier += 0.5f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        Vector3 newPosition = new Vector3(characterTransform.position.x, characterTransform.position.y+0.16f, characterTransform.position.z);
        BurstAttack newProjectile = Instantiate(skillPrefab, newPosition, Quaternion.identity).GetComponent<BurstAttack>();
        newProjectile.DefineParameters(skillDamage, skillKnockback, _critChance);
        if (shouldCauseBleed) {
            newProjectile.skillDamageCollider.SetStatusEffect(bleedingDebuff, bleedChance, true);
        }
        if (shouldCauseWeak) {
            newProjectile.skillDamageCollider.SetStatusEffect(weakDebuff, weakChance, true);
        }
        newProjectile.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        newProjectile.transform.localScale *= sizeMultiplier;
        currentNumberOfUses--;
        UpdateNumberOfUses(false);

        if (currentNumberOfUses <= 0) {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
