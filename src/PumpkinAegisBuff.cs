/*
 * A timed status effect that raises the farmer's block chance and calls its aegis equip,
 * optionally spawns damaging bursts at the farmer on a fixed interval, and on removal reverses
 * both and may spawn one final large burst. One DefineBuffParameters overload must run before the
 * effect is applied, since each sets the duration and clones the stun debuff. ApplyEffect caches
 * the farmer that ProcessEffectTime and RemoveEffect use, so it has to run before them.
 */
using UnityEngine;

public class PumpkinAegisBuff : StatusEffect
{
    public GameObject pumpkinBurstPrefab;
    public GameObject damageEffect;

    public StunDebuff stunDebuff;

    public float blockChance;
    public int skillDamage;
    public float skillKnockback;
    public float critChance;

    /// <summary>
    /// The level-based overload never sets the interval, so it keeps this field's value, and it
    /// changes the size multiplier only from level 4 upward.
    /// </summary>
    public float timeBetweenBursts = 5f;
    public float burstSizeMultiplier = 1f;

    Farmer farmer;
    public float elapsedTimeBetweenBursts;

    public bool shouldCauseBursts, shouldApplyStun, shouldSpawnHugeExplosion;

    int buffLevel;

    /// <summary>
    /// Takes every flag, multiplier and interval directly, unlike the level-based overload, and is
    /// the only one that sets hasDuration.
    /// </summary>
    public void DefineBuffParameters (int damage, float knockback, float skillDuration, float _critChance, float _blockChance, bool _shouldCauseBursts, bool _shouldApplyStun, float _burstSizeMultiplier, float _timeBetweenBursts, bool _shouldSpawnHugeExplosion)
    {
        skillDamage = damage;
        skillKnockback = knockback;
        critChance = _critChance;
        blockChance = _blockChance;
        hasDuration = true;
        effectDuration = skillDuration;
        shouldCauseBursts = _shouldCauseBursts;
        shouldApplyStun = _shouldApplyStun;
        burstSizeMultiplier = _burstSizeMultiplier;
        timeBetweenBursts = _timeBetweenBursts;
        shouldSpawnHugeExplosion = _shouldSpawnHugeExplosion;

        // instantiates the stun debuff
        stunDebuff = Instantiate(stunDebuff);
    }

    /// <summary>
    /// Features stack by level: level 4 enables bursts, adds 0.3 to block chance, enables stun and
    /// sets burst size 1.5; level 5 also adds 30 s of duration and the final explosion. Level 1 or
    /// lower only copies the passed values and leaves the flags as they were.
    /// </summary>
    public void DefineBuffParameters(int damage, float knockback, float skillDuration, float _critChance, float _blockChance, int currentLevel)
    {
        skillDamage = damage;
        skillKnockback = knockback;
        effectDuration = skillDuration;
        blockChance = _blockChance;
        critChance = _critChance;
        buffLevel = currentLevel;

        if (buffLevel > 1)
        {
            shouldCauseBursts = true;
        }

        if (buffLevel > 2)
        {
            blockChance += 0.3f;
        }

        if (buffLevel > 3)
        {
            shouldApplyStun = true;
            burstSizeMultiplier = 1.5f;
        }

        if (buffLevel > 4)
        {
            effectDuration += 30f;
            shouldSpawnHugeExplosion = true;
        }

        // instantiates the stun debuff
        stunDebuff = Instantiate(stunDebuff);

    }

    public override void ApplyEffect(Character _target)
    {
        farmer = StageManager.instance.player as Farmer;

        // RemoveEffect subtracts this same blockChance, so the field must not change while the
        // buff is active or the stat would drift.
        farmer.IncreaseStatus(StatName.BlockChance, blockChance, false);
        farmer.EquipPumpkinAegis();
    }

    public override void ProcessEffectTime()
    {
        // Bursts stop once the effect has finished, but the elapsed effect time below keeps
        // advancing. With a 5 s interval the first burst comes on the first frame past 5 s, and
        // resetting to 0 drops any excess time.
        if (!hasFinished)
        {
            // if the buff shoulc cause bursts
            if (shouldCauseBursts)
            {
                // increase the timer
                elapsedTimeBetweenBursts += Time.deltaTime;

                // if the timer reached its limit
                if (elapsedTimeBetweenBursts > timeBetweenBursts)
                {
                    // reset the elapsed time
                    elapsedTimeBetweenBursts = 0f;

                    // spawn the burst
                    HolyPillar holyPillar = Instantiate(pumpkinBurstPrefab, farmer.transform.position, Quaternion.identity).GetComponent<HolyPillar>();
                    holyPillar.DefineParameters(skillDamage, skillKnockback, critChance, damageEffect);

                    // if the brust should applye a debuff
                    if (shouldApplyStun)
                    {
                        // Every burst shares this buff's single stun clone.
                        holyPillar.skillDamageCollider.SetStatusEffect(stunDebuff);
                    }

                    // Scales whatever size the spawned pillar already has, e.g. 1.5 turns a scale
                    // of 2 into 3.
                    holyPillar.transform.localScale *= burstSizeMultiplier;
                }
            }
        }

        // increase the timer
        effectElapsedTime += Time.deltaTime;

        // if the timer reached the duration limit
        if (effectElapsedTime > effectDuration)
        {
            // set the status effect as finished
            hasFinished = true;
        }
    }

    /// <summary>
    /// Runs the base removal first, then the optional final burst, then reverses the block chance
    /// and calls the farmer's aegis removal.
    /// </summary>
    public override void RemoveEffect()
    {
        base.RemoveEffect();

        if (shouldSpawnHugeExplosion)
        {
            HolyPillar holyPillar = Instantiate(pumpkinBurstPrefab, farmer.transform.position, Quaternion.identity).GetComponent<HolyPillar>();
            // The final burst deals double damage, e.g. 40 becomes 80, and is scaled five times
            // below.
            holyPillar.DefineParameters(skillDamage * 2, skillKnockback, critChance, damageEffect);

            // if the brust should applye a debuff
            if (shouldApplyStun)
            {
                holyPillar.skillDamageCollider.SetStatusEffect(stunDebuff);
            }

            holyPillar.transform.localScale *= 5;
        }

        // This includes the 0.3 level bonus when it was added, since it was folded into
        // blockChance before ApplyEffect raised the stat.
        farmer.DecreaseStatus(StatName.BlockChance, blockChance);
        farmer.RemovePumpkinAegis();
    }
}
