/*
 * Crop that needs three waterings and, when complete, plays its open animation instead of
 * producing a weapon. Start fixes the watering target, DefineParameters ignores its arguments, and
 * HarvestCrop returns null.
 */
using UnityEngine;

public class VinePassage : Seed
{
    public Animator animator;

    void Start()
    {
        timesNeededToComplete = 3;
        // With the target fixed at 3 this condition is false, so the indicator always starts with
        // false.
        if (timesNeededToComplete > 3)
        {
            completionUI.UpdateIndicator(true, 0);
        }
        else
        {
            completionUI.UpdateIndicator(false, 0);
        }
    }

    public override void DefineParameters(int _timesNeededToComplete, int currentSkillLevel)
    {

    }

    /// <summary>
    /// Follows the same hydration flow as the turret crop but has no stage animations or
    /// watering-can perks. The wateringCanLevel is only forwarded to CompleteCrop.
    /// </summary>
    public override void WaterCrop(int amount, int wateringCanLevel)
    {
        if (isComplete)
        {
            return;
        }
        FMOD.Studio.EventInstance soundInstance = FMODUnity.RuntimeManager.CreateInstance("event:/SFX/Player/Agriana/Watering_crop");
        soundInstance.setParameterByName("PitchShift", currentAmountOfHidration);
        currentAmountOfHidration += amount;

        FMODUnity.RuntimeManager.AttachInstanceToGameObject(soundInstance, transform);
        soundInstance.start();
        soundInstance.release();

        if (currentAmountOfHidration >= timesNeededToComplete)
        {
            currentAmountOfHidration = timesNeededToComplete;
            CompleteCrop(wateringCanLevel);
        }

        completionUI.UpdateIndicator(isFiveHitCompletionStatue, currentAmountOfHidration);

        SpawnWaterHitEffect();
    }

    protected override void CompleteCrop(int wateringCanLevel)
    {
        gameObject.layer = LayerMask.NameToLayer("SkillCollider");
        completionUI.gameObject.SetActive(false);
        isComplete = true;
        animator.Play("Open");
    }

    public override CropWeapon HarvestCrop()
    {
        return null;
    }
}
