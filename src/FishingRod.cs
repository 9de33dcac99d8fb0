/*
 * Fisherman weapon that casts a bobber and later reels it in. PerformWeaponAttack disables the
 * special skill, spawns a bobber aimed at a point at range or at the crosshair, and gives it
 * damage, bonuses, status effects and outcome chances. PullRod has that bobber spawn fish, enables
 * the skill again and starts the cooldown. InitializeFishingRod must run first, since it links
 * PatientFishing and loads the fish prefab for the chosen area. Level-ups and Rough Seas or Calm
 * Waters shift the weights in outcomeChances, and the level 2 and 5 changes depend on which of
 * those two is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishingRod : Weapon
{
    public GameObject fishPrefab;
    public float range;
    /// <summary>
    /// Outcome weights by index 0 to 3; ActivateRoughSeas and ActivateCalmWaters write all four.
    /// </summary>
    public List<float> outcomeChances = new List<float>();
    public float healingDropChance;
    protected int outcomeIndex;
    protected bool isDisabled;

    private PatientFishing specialSkill;
    private FishingBobber currentBobber;
    private Fisherman fisherman;

    private bool shouldSpawnHealing = false;
    private bool shouldSpawnWaterProjectiles = false;
    private bool shouldBobberDoDoubleDamage = false;

    private float goodOutcomeBonusDamage = 0f;
    private float greatOutcomeBonusDamage = 0f;
    private float perfectOutcomeBonusDamage = 0f;
    private float bobberImpactBonusDamage = 0f;
    private float bobberImpactBonusSizeMultiplier = 0f;

    private bool isRoughSeasActive = false;
    private bool isCalmWatersActive = false;

    public void InitializeFishingRod()
    {
        // The special skill must be a PatientFishing; it is told about this rod so the two can
        // disable each other.
        specialSkill = StageManager.instance.player.GetSpecialSkillInfo() as PatientFishing;
        specialSkill.DefineFishingRod(this);
        fisherman = StageManager.instance.player as Fisherman;

        // The prefab path ends with the chosen area, so each area loads its own fish.
        fishPrefab = Resources.Load<GameObject>("CharacterObjects/Fisherman/FishingRodFish_" + GameplayManager.instance.GetChosenArea());
    }

    public override void IncreaseWeaponLevel()
    {
        if (weaponLevel == maxLevel) {
            return;
        }

        weaponLevel++;

        // Each weapon level also levels the special skill and refreshes its indicator.
        specialSkill.LevelUpSkill();
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.SpecialAttack, specialSkill.skillNameLocalizedString, specialSkill.GetCurrentLevel(), specialSkill.hasMoreThanOneLevel, specialSkill.GetSkillDescriptionLocalizedString(), specialSkill.skillDamage, specialSkill.skillCooldown, specialSkill.skillID);

        int auxWeaponLevel = weaponLevel;

        switch (auxWeaponLevel) {
            // At level 2, Calm Waters only raises outcome 2, Rough Seas only lowers a miss, and
            // otherwise 5 points move from a miss to outcome 2.
            case 2:
                if (isCalmWatersActive) {
                    outcomeChances[2] += 0.05f;
                }
                else if (isRoughSeasActive) {
                    outcomeChances[0] -= 0.05f;
                }
                else {
                    outcomeChances[0] -= 0.05f;
                    outcomeChances[2] += 0.05f;
                }
                break;
            case 3:
                shouldSpawnHealing = true;
                break;
            case 4:
                shouldBobberDoDoubleDamage = true;
                break;
            case 5:
                // At level 5, Calm Waters raises outcome 2, Rough Seas raises outcome 3, and
                // otherwise a miss loses 5 points while outcomes 2 and 3 each gain 5.
                if (isCalmWatersActive) {
                    outcomeChances[2] += 0.05f;
                }
                else if (isRoughSeasActive) {
                    outcomeChances[3] += 0.05f;
                }
                else {
                    outcomeChances[0] -= 0.05f;
                    outcomeChances[2] += 0.05f;
                    outcomeChances[3] += 0.05f;
                }
                break;
            case 6:
                shouldSpawnWaterProjectiles = true;
                break;
            default:
                break;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        // Blocks the special skill while a bobber is out; PullRod unblocks it.
        specialSkill.ToggleDisableStatus(true);

        currentBobber = Instantiate(weaponEffect, position, Quaternion.identity).GetComponent<FishingBobber>();

        // The angle round trip gives the unit direction times range: a direction of (3, 4) and
        // range 5 put the target (3, 4) from the character.
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;
        Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        // Without a gamepad, the bobber goes straight to the crosshair, whatever its distance.
        if (!fisherman.IsBeingControlledByGamepad()) {
            Vector3 _crossDest = fisherman.GetCrosshairPosition();

            direction = (_crossDest - characterTransform.position).normalized;
            destination = new Vector3(_crossDest.x, _crossDest.y, 0);
        }

        // Hoarder's Pride adds its share rounded up, for example 8 damage with a 0.25 buff gives 8
        // + 2 = 10.
        currentBobber.DefineParameters(destination, weaponDamage + Mathf.CeilToInt(weaponDamage * fisherman.GetHoardersPrideDamageBuff()), weaponKnockback, characterStats.critChance, weaponHitEffect, shouldSpawnHealing, healingDropChance, shouldBobberDoDoubleDamage, shouldSpawnWaterProjectiles, 0, goodOutcomeBonusDamage, greatOutcomeBonusDamage, perfectOutcomeBonusDamage, bobberImpactBonusDamage, bobberImpactBonusSizeMultiplier);
        currentBobber.DefineBobberOutcomes(outcomeChances);

        // Status effects are handed over with false, and after-damage effects with true, each with
        // its own matching chance.
        for (int i = 0; i < statusEffects.Count; i++) {
            currentBobber.skillDamageCollider.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++) {
            currentBobber.skillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }
    }

    public void PullRod()
    {
        // Needs the bobber from PerformWeaponAttack; the reference is cleared afterwards.
        currentBobber.SpawnFish(fishPrefab, fisherman.IsOnBoat());
        currentBobber = null;

        specialSkill.ToggleDisableStatus(false);

        isInCooldown = true;
    }

    public void ToggleDisableStatus(bool _isDisabled)
    {
        isDisabled = _isDisabled;

        if (isDisabled) {
            // The basic-attack indicator shows empty while disabled and full otherwise.
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.BasicAttack, 0f);
        }
        else {
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.BasicAttack, 1f);
        }
    }

    public bool IsDisabled()
    {  
        return isDisabled;
    }

    public override string GetWeaponName()
    {
        return "Fishing Rod";
    }

    public float GetBobberImpactSizeMultiplier()
    {
        return bobberImpactBonusSizeMultiplier;
    }

    public float GetGoodBonusOutcomeDamage()
    {
        return goodOutcomeBonusDamage;
    }

    public float GetGreatBonusOutcomeDamage()
    {
        return greatOutcomeBonusDamage;
    }

    public float GetPerfectBonusOutcomeDamage()
    {
        return perfectOutcomeBonusDamage;
    }

    public void IncreaseGoodOutcomeBonusDamage(float amount)
    {
        goodOutcomeBonusDamage += amount;
    }

    public void IncreaseGreatOutcomeBonusDamage(float amount)
    {
        greatOutcomeBonusDamage += amount;
    }

    public void IncreasePerfectOutcomeBonusDamage(float amount)
    {
        perfectOutcomeBonusDamage += amount;
    }

    public void IncreaseBobberImpactDamageBonus(float amount)
    {
        bobberImpactBonusDamage += amount;
    }

    public void IncreaseBobberImpactSizeMultiplier(float amount)
    {
        bobberImpactBonusSizeMultiplier += amount;
    }

    public void ActivateRoughSeas()
    {
        // Rough Seas moves weight toward a miss and a perfect result (+0.5, -0.55, -0.2, +0.25);
        // the changes total zero, so the overall weight stays the same.
        isRoughSeasActive = true;

        outcomeChances[0] += 0.5f;
        outcomeChances[1] -= 0.55f;
        outcomeChances[2] -= 0.2f;
        outcomeChances[3] += 0.25f;
    }

    public void ActivateCalmWaters()
    {
        // Calm Waters moves weight toward middle results (-0.2, +0.15, +0.1, -0.05), which also
        // totals zero.
        isCalmWatersActive = true;

        outcomeChances[0] -= 0.2f;
        outcomeChances[1] += 0.15f;
        outcomeChances[2] += 0.1f;
        outcomeChances[3] -= 0.05f;
    }
}
