/*
 * Charged Lumberjack skill. Pressing it spawns a StumpSmashEffect just above the character and
 * registers this skill with the Lumberjack as the one being charged. Releasing it sends that
 * effect a jump destination skillRange along the aim direction. Damage gets the Hoarder's Pride
 * buff before it is passed on. Each level from 2 to 5 unlocks one flag in turn: diagonal stakes,
 * stun, straight stakes, then max level. The effect copies these flags when it is created.
 */
using UnityEngine;

public class StumpSmash : CharacterSkill
{
    public GameObject chargingEffectPrefab;

    public int lumberCostForLvl2;

    public int lumberCostForLvl3;

    public float skillRange;

    public float chargeDuration;

    private int chargesAmount = 3;

    private bool shouldSpawnStakes;

    private bool shouldSpawnStakesDiagonal;

    private bool isCharging;

    private StumpSmashEffect currentChargingEffect;

    private bool isMaxLevel;

    private bool shouldCauseStun;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            shouldSpawnStakesDiagonal = true;
            return;
        }
        if (currentLevel == 3)
        {
            shouldCauseStun = true;
            return;
        }
        if (currentLevel == 4)
        {
            shouldSpawnStakes = true;
            return;
        }
        if (currentLevel == 5)
        {
            isMaxLevel = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
        // Returns while the Lumberjack is already charging, so a second press cannot start another
        // charge.
        if (lumberjack.isChargingSkill)
        {
            return;
        }
        if (currentChargingEffect == null && !isCharging)
        {
            isCharging = true;
            currentChargingEffect = Object.Instantiate(chargingEffectPrefab, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, 0f), Quaternion.identity).GetComponent<StumpSmashEffect>();
            lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.PrepareForChargedSkill(this);
            // Example: skillDamage 20 with a 0.25 buff gives 20 + ceil(5) = 25. Flags are copied
            // now, so a level-up during a charge does not reach this effect.
            currentChargingEffect.DefineParameters(lumberjack, skillDamage + Mathf.CeilToInt(skillDamage * lumberjack.GetHoardersPrideDamageBuff()), skillKnockback, _critChance, chargeDuration, chargesAmount, lumberCostForLvl2, lumberCostForLvl3, isMaxLevel, shouldSpawnStakes, shouldSpawnStakesDiagonal, shouldCauseStun);
        }
    }

    public override void ReleaseSkillCharge(Vector3 position, Vector3 direction, Transform characterTransform, float critChance)
    {
        if (isCharging)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI;
            Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * skillRange, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * skillRange, 0f);
            // After release the reference is cleared; the effect finishes its jump and impact on
            // its own.
            currentChargingEffect.StartJump(destination);
            isCharging = false;
            currentChargingEffect = null;
            isInCooldown = true;
        }
    }

    public override void IncreaseSkillCharge()
    {
        // Pushes the effect's timer to a full charge step; it needs a charge in progress, because
        // the reference is null otherwise.
        currentChargingEffect.IncreaseSkillCharge();
    }

    public override void ResetSkillCharge()
    {
        base.ResetSkillCharge();
        isCharging = false;
        // The effect destroys itself without attacking.
        currentChargingEffect.ResetCharge();
        currentChargingEffect = null;
    }

    public void DecreaseChargingTime(float percentageAmount)
    {
        // Example: 0.2 turns 1.0 s into 0.8 s, and a second call gives 0.64 s. The change applies
        // to effects created afterwards.
        chargeDuration -= chargeDuration * percentageAmount;
    }
}
