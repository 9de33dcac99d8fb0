/*
 * Implements the Chef's knife weapon. Each attack spawns a swipe effect parented to the character
 * and configured with damage, chopped, optional bleeding and the weapon's listed status effects,
 * and ChefKnifeSwipe reports every finished swipe back through IncreaseSwipeCount. That counter
 * drives two secondary attacks unlocked by weapon level: swirling knives that circle the player
 * and cutting waves that fly outward. IncreaseWeaponLevel maps levels 2 to 6 to these unlocks and
 * extra slashes. The public setters let upgrades adjust sizes, damage multipliers, the wave
 * threshold and bleeding chances.
 */
using UnityEngine;

public class ChefKnife : Weapon
{
    public GameObject swirlingKnifePrefab;
    public GameObject cuttingWavePrefab;

    public float swirlingKnifeRotationDuration;

    public StatusEffect choppedEffect;

    public BleedingDebuff bleedingDebuff;

    /// <summary>
    /// Swipes per attack, passed to ChefKnifeSwipe; levels 3 and 5 each add one.
    /// </summary>
    private int numberOfSlashes = 1;
    /// <summary>
    /// Cutting waves fire when the swipe counter exceeds this, so 11 means every 12th swipe.
    /// </summary>
    private int attacksForCuttingWaves = 11;

    private int numberOfUsesForRotatingKnife;

    private float swirlingKnifeSizeMultiplier = 1f;
    private float swirlingKnifeDamageMultiplier = 0.5f;
    /// <summary>
    /// Knives per trigger; only 1, 2 and 3 spawn anything in IncreaseSwipeCount.
    /// </summary>
    private float amountOfSwirlingKnifes = 1f;
    private int swirlingKnifeRotationAmount = 1;

    private float cuttingWaveSizeMultiplier = 1f;
    private float cuttingWaveDamageMultiplier = 0.5f;
    private int amountOfCuttingWavesPulses = 1;

    private int numberOfUsesForCuttingWaves;

    /// <summary>
    /// Flips after every attack, so successive attacks start on alternate swipe animations.
    /// </summary>
    private bool callAternativeAnimation;

    private bool rotatingKnifeUnlocked = false;
    private bool cuttingWaveUnlocked = false;
    private bool levelMaxReached = false;

    /// <summary>
    /// Bleeding on the main swipe. The two flags below add it to knives and waves separately, and
    /// all three use the same bleedingDebuff field.
    /// </summary>
    private bool isBleedingAdded = false;
    private float bleedingChance;

    private bool applyBleedingToSwirlingKnifes = false;
    private bool applyBleedingToCuttingWaves = false;

    private float swirlingKnifeBleedingChance;
    private float cuttingWaveBleedingChance;

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        GameObject weaponSlash = Instantiate(weaponEffect, position, Quaternion.identity);
        // Rotates the effect to the attack direction in degrees, e.g. direction (0, 1) gives 90.
        // Parenting makes it follow the character.
        weaponSlash.transform.eulerAngles = new Vector3(0, 0, (Mathf.Atan2(direction.y, direction.x) * 180) / Mathf.PI);
        weaponSlash.transform.parent = characterTransform;

        // Passes this weapon so the swipe can report each finished swipe to IncreaseSwipeCount.
        weaponSlash.GetComponent<ChefKnifeSwipe>().DefineParameters(this, callAternativeAnimation, numberOfSlashes);

        WeaponDamageCollider slashCollider = weaponSlash.GetComponent<WeaponDamageCollider>();
        slashCollider.SetAttributes(weaponDamage, weaponKnockback, characterStats.critChance, weaponHitEffect, shouldHitEffectRotate);
        // Chopped is always applied, at chance 1.
        slashCollider.AddStatusEffect(choppedEffect, 1f);
        if (isBleedingAdded)
        {
            slashCollider.AddStatusEffect(bleedingDebuff, bleedingChance, true);
        }
        // statusEffects and chancesToApplyStatus are paired by index, as are the after-damage
        // lists below.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            slashCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            slashCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }
        weaponSlash.transform.localScale *= weaponSwipeSizeMultiplier;

        // Toggled after configuring, so the next attack starts on the other animation.
        callAternativeAnimation = !callAternativeAnimation;
        isInCooldown = true;
    }

    public override void IncreaseWeaponLevel()
    {
        // At maxLevel nothing changes. Otherwise the level rises first and the switch applies the
        // unlock for the new level, so each unlock runs once.
        if (weaponLevel == maxLevel)
        {
            return;
        }
        weaponLevel++;

        switch (weaponLevel)
        {
            case 2:
                //Unlocked spinning knife
                rotatingKnifeUnlocked = true;
                break;
            case 3:
                //Increased Slashes (2)
                IncreaseNumberOfSlashes();
                break;
            case 4:
                //Unlock cutting wave
                cuttingWaveUnlocked = true;
                break;
            case 5:
                //Increased Slashes (3)
                IncreaseNumberOfSlashes();
                break;
            // Level 6 enables the diagonal cutting waves and goes from one swirling knife to two.
            case 6:
                levelMaxReached = true;
                IncreaseAmountOfSwirlingKnifes();
                break;
        }
    }

    public void IncreaseSwipeCount()
    {
        if (rotatingKnifeUnlocked)
        {
            numberOfUsesForRotatingKnife++;
            // Fires on the sixth swipe since the last reset, then resets.
            if (numberOfUsesForRotatingKnife > 5)
            {
                // Starting angles per knife count. Any other count spawns nothing, but the counter
                // still resets.
                switch (amountOfSwirlingKnifes)
                {
                    case 1:
                        SpawnSwirlingKnife(0f);
                        break;
                    case 2:
                        SpawnSwirlingKnife(0f);
                        SpawnSwirlingKnife(180f);
                        break;
                    case 3:
                        SpawnSwirlingKnife(-45f);
                        SpawnSwirlingKnife(90f);
                        SpawnSwirlingKnife(225f);
                        break;
                }
                numberOfUsesForRotatingKnife = 0;
            }
        }
        if (cuttingWaveUnlocked)
        {
            numberOfUsesForCuttingWaves++;
            if (numberOfUsesForCuttingWaves > attacksForCuttingWaves)
            {
                // At max level the four diagonal waves join the four cardinal ones, eight in all.
                if (levelMaxReached)
                {
                    SpawnCuttingWave(new Vector3(1f, 1f, 0f), 45f);
                    SpawnCuttingWave(new Vector3(-1f, 1f, 0f), 135f);
                    SpawnCuttingWave(new Vector3(-1f, -1f, 0f), 225f);
                    SpawnCuttingWave(new Vector3(1f, -1f, 0f), 315f);
                }
                SpawnCuttingWave(new Vector3(1f, 0f, 0f), 0f);
                SpawnCuttingWave(new Vector3(0f, 1f, 0f), 90f);
                SpawnCuttingWave(new Vector3(-1f, 0f, 0f), 180f);
                SpawnCuttingWave(new Vector3(0f, -1f, 0f), 270f);

                numberOfUsesForCuttingWaves = 0;
            }
        }
    }

    private void SpawnCuttingWave(Vector3 direction, float angle)
    {
        // Spawned at the character, 0.16 up. Damage is rounded up: weaponDamage 15 with multiplier
        // 0.5 gives 8. direction moves the wave, while angle only turns it.
        CuttingWave wave = Instantiate(cuttingWavePrefab, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, 0f), Quaternion.identity).GetComponent<CuttingWave>();
        wave.SetParameters(Mathf.CeilToInt(weaponDamage * cuttingWaveDamageMultiplier), characterStats.critChance, weaponHitEffect, direction);
        wave.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        wave.transform.localScale *= cuttingWaveSizeMultiplier;
        if (applyBleedingToCuttingWaves) {
            wave.GetComponent<WeaponDamageCollider>().AddStatusEffect(bleedingDebuff, cuttingWaveBleedingChance, true);
        }
    }

    private void SpawnSwirlingKnife(float initialRotation)
    {
        // Follows the stage's player transform and circles it through one full turn from
        // initialRotation, swirlingKnifeRotationAmount times.
        Transform playerTransform = StageManager.instance.player.transform;
        SwirlingKnife knife = Instantiate(swirlingKnifePrefab, new Vector3(playerTransform.position.x, playerTransform.position.y + 0.16f, 0f), Quaternion.identity).GetComponent<SwirlingKnife>();
        knife.SetParameters(Mathf.CeilToInt(weaponDamage * swirlingKnifeDamageMultiplier), characterStats.critChance, swirlingKnifeRotationDuration, initialRotation, initialRotation + 360f, playerTransform, 
            swirlingKnifeRotationAmount, true);
        knife.skillDamageCollider.SetStatusEffect(choppedEffect, 1f, false);
        knife.transform.localScale *= swirlingKnifeSizeMultiplier;
        if (applyBleedingToSwirlingKnifes) {
            knife.GetComponent<WeaponDamageCollider>().AddStatusEffect(bleedingDebuff, swirlingKnifeBleedingChance, true);
        }
    }

    public void IncreaseNumberOfSlashes()
    {
        numberOfSlashes++;
    }

    public void IncreaseAmountOfSwirlingKnifes()
    {
        amountOfSwirlingKnifes++;
    }

    public void SetSwirlingKnifeSize(float sizeMultiplier)
    {
        swirlingKnifeSizeMultiplier = sizeMultiplier;
    }

    public void SetSwirlingKnifeDamageMultiplier(float damageMultiplier)
    {
        swirlingKnifeDamageMultiplier = damageMultiplier;
    }

    public void IncreaseAmountOfCuttingWavePulses()
    {
        amountOfCuttingWavesPulses++;
    }

    public void SetCuttingWaveSize(float sizeMultiplier)
    {
        cuttingWaveSizeMultiplier = sizeMultiplier;
    }

    public void SetCuttingWaveDamageMultiplier(float damageMultiplier)
    {
        cuttingWaveDamageMultiplier = damageMultiplier;
    }

    public void AddBleedingEffect(float chance)
    {
        // Each of these three methods replaces the shared bleedingDebuff with a fresh copy of the
        // current one, so the latest copy is used by all three attack paths.
        bleedingDebuff = Instantiate(bleedingDebuff);
        isBleedingAdded = true;
        bleedingChance = chance;
    }

    public void ApplyBleedingToSwirlingKnifes(float chance)
    {
        bleedingDebuff = Instantiate(bleedingDebuff);
        applyBleedingToSwirlingKnifes = true;
        swirlingKnifeBleedingChance = chance;
    }

    public void ApplyBleedingToCuttingWaves(float chance)
    {
        bleedingDebuff = Instantiate(bleedingDebuff);
        applyBleedingToCuttingWaves = true;
        cuttingWaveBleedingChance = chance;
    }

    public void DecreaseNumberOfAttacksForCuttingWave(int amount)
    {
        // Lowers the swipe threshold: decreasing 11 by 3 makes waves fire every 9th swipe.
        attacksForCuttingWaves -= amount;
    }

    public void IncreaseSwirlingKnifeRotationAmount(int amount)
    {
        // Assigns amount rather than adding to it.
        swirlingKnifeRotationAmount = amount;
    }
}
