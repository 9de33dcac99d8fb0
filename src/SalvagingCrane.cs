/*
 * Fisherman skill that rolls a random outcome and spawns a crane attack a fixed distance in front
 * of the character, along the aim direction. LevelUpSkill moves outcome weight toward outcome 2
 * and turns on the area, stronger-crane and cooldown-reset upgrades. ApplySkillEffect passes those
 * settings, the rolled outcome and the buffed damage to the spawned SalvagingCraneAttack, then
 * puts the skill into cooldown.
 */
using UnityEngine;

public class SalvagingCrane : FishermanRandomOutcomeSkill
{
    public GameObject skillPrefab;
    public float range = 1.5f;
    /// <summary>
    /// Scales the crane's buff area, healing area and explosion: 1 below level 3, 1.5 from level 3
    /// and 2 from level 5.
    /// </summary>
    private float effectAreaMultiplier = 1;

    private bool shouldCraneDoMoreDamage;
    private bool shouldResetCooldown;


    private Fisherman fisherman;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        // Cached for ApplySkillEffect, which reads the damage buff through it, so InitializeSkill
        // must run before the skill is used.
        fisherman = (Fisherman)StageManager.instance.player;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Moves 0.05 of weight from outcome 0 to outcome 2, leaving the total weight
            // unchanged; level 4 repeats the same shift.
            outcomeChances[0] -= 0.05f;
            outcomeChances[2] += 0.05f;
        }
        else if (currentLevel == 3) //Crane deals more damage, effect area increased
        {
            effectAreaMultiplier = 1.5f;
            shouldCraneDoMoreDamage = true;
        }
        else if (currentLevel == 4)
        {
            outcomeChances[0] -= 0.05f;
            outcomeChances[2] += 0.05f;
        }
        else if (currentLevel == 5) //When crane destroys treasure, restarts skill cooldown, effect area increased again
        {
            effectAreaMultiplier = 2f;
            shouldResetCooldown = true;
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        // At level 2 this previews level 3, where the crane hits 50% harder: a base of 7 gives 7 +
        // CeilToInt(3.5) = 11.
        if (currentLevel == 2)
            return this.skillDamageWithoutTempBuffs + Mathf.CeilToInt(this.skillDamageWithoutTempBuffs * 0.5f);

        return base.GetSkillDamageForNextLevel();
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // The outcome is rolled first so its index can be handed to the attack.
        int outcomeIndex = DefineOutcome();

        //Get character's angle to mouse
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg; // Get the angle from the character to the mouse in degrees

        //Get spawn point in front of character
        Vector3 spawnPoint = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);
        // The spawn point lies range units (1.5 by default) from the character along the
        // direction's angle, with z forced to 0; only the angle of direction matters, so it need
        // not be normalised.
        GameObject skill = Instantiate(skillPrefab, spawnPoint, Quaternion.identity);
        // Damage passed on is skillDamage plus its GetHoardersPrideDamageBuff share rounded up: 20
        // with a buff of 0.25 gives 20 + 5 = 25. Passing this skill lets the attack reset its
        // cooldown.
        skill.GetComponent<SalvagingCraneAttack>().DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, _critChance, outcomeIndex,
            effectAreaMultiplier, shouldCraneDoMoreDamage, shouldResetCooldown, this, this.skillID);
        // Cooldown starts as soon as the crane is spawned, and a level-5 crane can clear it again
        // through ResetCooldown.
        isInCooldown = true;
    }
}
