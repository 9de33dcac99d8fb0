/*
 * A two-press fishing skill. The first cast plays the fishing animation, disables the fishing rod
 * and throws a FishingBobber toward the aim or the crosshair. The second cast reels in: the bobber
 * spawns a fish, the rod is re-enabled and the cooldown starts. Between the throw and
 * NotifyBobberHitTheWater, casts are ignored. CancelFishing resets the same state without spawning
 * a fish or starting the cooldown, and ToggleDisableStatus blocks casts entirely.
 */
using UnityEngine;

public class PatientFishing : CharacterSkill
{
    public float range = 2f;

    public GameObject fishPrefab;
    public GameObject skillPrefab;

    public GameObject damageEffect;

    /// <summary>
    /// Lowered by 0.5 at level 2 and adjustable through the Decrease and Increase methods. It is
    /// handed to the bobber at throw time, so changes only affect later throws.
    /// </summary>
    public float timeToTurnOutcomeBetter;

    public float healingDropChance;

    private float shockwaveSizeMultiplier = 1f;

    /// <summary>
    /// Set through DefineFishingRod; casting and CancelFishing both call into it, so it must be set
    /// first.
    /// </summary>
    private FishingRod fishingRod;

    /// <summary>
    /// True from a throw until the reel-in or CancelFishing; it decides which branch the next cast
    /// takes.
    /// </summary>
    private bool isFishing;
    /// <summary>
    /// Blocks input from the throw until NotifyBobberHitTheWater or CancelFishing clears it.
    /// </summary>
    private bool isWaitingForBobberToHitTheWater;
    private bool isDisabled;

    private FishingBobber currentBobber;
    private Fisherman fisherman;
    private Animator fishermanAnimator;

    private bool canGuaranteePerfect;
    private bool shouldCauseShockwaves;
    private bool shouldSpawnHealing;
    private bool shouldSpawnWaterProjectiles;
    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        fisherman = StageManager.instance.player as Fisherman;


        fishermanAnimator = fisherman.GetComponent<Animator>();

        // Replaces any inspector-assigned fish with one loaded by the chosen area's suffix;
        // Resources.Load gives null when no asset exists at that path.
        fishPrefab = Resources.Load<GameObject>("CharacterObjects/Fisherman/FishingRodFish_" + GameplayManager.instance.GetChosenArea());
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Later levels only switch on flags that are passed to the bobber on the next throw.
        if (currentLevel == 2)
        {
            timeToTurnOutcomeBetter -= 0.5f;
        }
        else if (currentLevel == 3)
        {
            shouldSpawnHealing = true;
        }
        else if (currentLevel == 4)
        {
            shouldCauseShockwaves = true;
        }
        else if (currentLevel == 5)
        {
            canGuaranteePerfect = true;
        }
        else if (currentLevel == 6)
        {
            shouldSpawnWaterProjectiles = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // A disabled skill or an airborne bobber swallows the cast without changing any state.
        if (isDisabled)
        {
            return;
        }

        if (isWaitingForBobberToHitTheWater)
        {
            return;
        }

        // Reel-in branch: the bobber spawns the fish, reading IsOnBoat at this moment, and only
        // then does the cooldown start.
        if (isFishing)
        {
            isFishing = false;
            fishermanAnimator.SetFloat("isFishing", 0f);
            fishermanAnimator.Play("AttackStop", 0, 0f);

            currentBobber.SpawnPatientFishingFish(fishPrefab, fisherman.IsOnBoat());
            currentBobber = null;
            fishingRod.ToggleDisableStatus(false);
            isInCooldown = true;

        }
        else
        {

            // Throw branch: the flags are set before the bobber exists, so a repeat cast in the
            // same frame is already ignored.
            fishermanAnimator.SetFloat("isFishing", 1f);
            fishermanAnimator.Play("Attack", 0, 0f);

            isFishing = true;
            isWaitingForBobberToHitTheWater = true;
            fishingRod.ToggleDisableStatus(true);

            FishingBobber fishingBobber = Instantiate(skillPrefab, position, Quaternion.identity).GetComponent<FishingBobber>();

            float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

            // The default target lies range units from the character along the aim direction.
            Vector3 newPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);

            // With mouse control the crosshair point becomes the target instead, so the throw
            // distance is not limited by range.
            if (!fisherman.IsBeingControlledByGamepad())
            {
                Vector3 crosshairPos = fisherman.GetCrosshairPosition();

                direction = (crosshairPos - characterTransform.position).normalized;

                newPosition = new Vector3(crosshairPos.x, crosshairPos.y, 0f);


            }

            // Damage uses the same Hoarders Pride rule (10 with a 0.25 buff gives 13); the outcome
            // bonus damages and impact size come from the rod.
            fishingBobber.DefineParameters(newPosition, skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, _critChance, damageEffect, shouldSpawnHealing, healingDropChance, false, shouldSpawnWaterProjectiles, skillID,
                fishingRod.GetGoodBonusOutcomeDamage(), fishingRod.GetGreatBonusOutcomeDamage(), fishingRod.GetPerfectBonusOutcomeDamage(), 0f, fishingRod.GetBobberImpactSizeMultiplier());

            fishingBobber.DefinePatientFishingParameters(timeToTurnOutcomeBetter, canGuaranteePerfect, shouldCauseShockwaves, shockwaveSizeMultiplier);


            currentBobber = fishingBobber;
        }
    }
    public void DefineFishingRod(FishingRod rod)
    {
        fishingRod = rod;
    }

    /// <summary>
    /// Only gates casts and sets the special-attack indicator to empty or full; any fishing in
    /// progress is left as it is.
    /// </summary>
    public void ToggleDisableStatus(bool _isDisabled)
    {
        isDisabled = _isDisabled;

        if (isDisabled)
        {
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 0f);
        }
        else
        {
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 1f);
        }

    }

    /// <summary>
    /// Unlike the reel-in, no fish is spawned, no animation is played and no cooldown starts; the
    /// rod is re-enabled and input is unblocked.
    /// </summary>
    public void CancelFishing()
    {
        isFishing = false;
        fishermanAnimator.SetFloat("isFishing", 0f);

        currentBobber = null;
        fishingRod.ToggleDisableStatus(false);
        isWaitingForBobberToHitTheWater = false;
    }

    public void NotifyBobberHitTheWater()
    {
        isWaitingForBobberToHitTheWater = false;
    }

    public void DecreaseTimeToTurnOutcomeBetter(float amount)
    {
        timeToTurnOutcomeBetter -= amount;
    }
    public void IncreaseTimeToTurnOutcomeBetter(float amount)
    {
        timeToTurnOutcomeBetter += amount;
    }
    /// <summary>
    /// Additive: two calls with 0.5 take the multiplier from 1 to 2, used from the next throw on.
    /// </summary>
    public void IncreaseShockwaveSizeMultiplier(float sizeMultiplier)
    {
        shockwaveSizeMultiplier += sizeMultiplier;
    }
}
