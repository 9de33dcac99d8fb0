/*
 * Spawns a mud effect at the character, carrying the current ring count, attack interval, duration
 * and slow settings, then starts cooldown. Level 2 enables the slow. Level 3 and any level after 4
 * add a ring and extend the duration. Level 4 strengthens the slow and halves the attack interval.
 */
using UnityEngine;

public class MuddyProtection : ElixirSkill
{
    public GameObject skillPrefab;
    private int ringAmount = 1;
    public float duration;
    public float timeBetweenAttacks;
    private bool shouldCauseSlow;
    private float slowStrength = 0.3f;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2) {
            shouldCauseSlow = true;
        } else if (currentLevel == 3) {
            ringAmount++;
            // Duration grows by half each time: 4 seconds becomes 6, then 9 at level 5.
            duration += duration * 0.5f;
        } else if (currentLevel == 4) {
            // Decreases Time Between Attacks
            slowStrength = 0.5f;
            timeBetweenAttacks -= timeBetweenAttacks * 0.5f;
        } else {
            ringAmount++;
            duration += duration * 0.5f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject newSkillEffect = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        newSkillEffect.GetComponent<MuddyProtectionEffect>().DefineParameters(skillDamage, skillKnockback, _critChance, ringAmount, timeBetweenAttacks, duration, shouldCauseSlow, slowStrength);
        isInCooldown = true;
    }
}
