/*
 * Throws one harpoon, or a fan of three from level 5, all sharing a single rolled outcome, and
 * goes on cooldown once its uses run out. LevelUpSkill adds uses, shifts outcome weight toward
 * better baits and unlocks bleeding and the triple shot.
 */
using UnityEngine;

public class HarpoonThrow : FishermanRandomOutcomeSkill
{
    public GameObject skillPrefab;
    public GameObject damageEffect;

    private bool shouldCauseBleeding;
    private bool shouldShootThree;

    private float critChance;
    private Fisherman fisherman;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        fisherman = StageManager.instance.player as Fisherman;
    }
    
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
            IncreaseNumberOfUses(1);
        else if(currentLevel == 3)
        {
            // Each weight shift takes 0.05 from boot; level 5 adds 0.1 while removing 0.05.
            outcomeChances[(int)HarpoonOutcome.BOOT] -= 0.05f;
            outcomeChances[(int)HarpoonOutcome.GOOD_BAIT] += 0.05f;
        }
        else if(currentLevel == 4)
        {
            shouldCauseBleeding = true;
            IncreaseNumberOfUses(1);
        }
        else if(currentLevel == 5)
        {
            shouldShootThree = true;
            outcomeChances[(int)HarpoonOutcome.BOOT] -= 0.05f;
            outcomeChances[(int)HarpoonOutcome.GOOD_BAIT] += 0.05f;
            outcomeChances[(int)HarpoonOutcome.PERFECT_BAIT] += 0.05f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        critChance = _critChance;

        int outcomeIndex = DefineOutcome();

        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

        SpawnHarpoon(position, angle, outcomeIndex);

        if(shouldShootThree)
        {

            // The side harpoons fly 15 degrees either side of the aim and reuse the same outcome.
            SpawnHarpoon(position, angle + 15, outcomeIndex);
            SpawnHarpoon(position, angle - 15, outcomeIndex);

        }

        currentNumberOfUses--;
        UpdateNumberOfUses(false);

        // The uses refill as soon as they reach zero, together with the switch to cooldown.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }

    private void SpawnHarpoon(Vector3 position, float angle, int outcome)
    {
        HarpoonProjectile harpoon = Instantiate(skillPrefab, position, Quaternion.identity).GetComponent<HarpoonProjectile>();
        harpoon.transform.eulerAngles = new Vector3(0, 0, angle);
        // Damage gets the Hoarder's Pride share rounded up, as in the barrel skill; e.g. 12 with
        // 0.25 gives 12 + 3 = 15.
        harpoon.DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), 
            skillKnockback, critChance, damageEffect, outcome, shouldCauseBleeding, skillID);
    }
}
