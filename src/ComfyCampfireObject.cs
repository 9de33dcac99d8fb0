/*
 * Placed campfire that shows heal-cycle progress on the lumberjack's indicator, runs a looping
 * sound and vanishes after skillDuration. DefineParameters must run first: it stores the
 * lumberjack and timings, scales the area visuals and can attach a movement speed buff to the area
 * collider. Vanishing begins in Update and ends in VanishFinished, which stops the loop and
 * destroys the object.
 */
using UnityEngine;

public class ComfyCampfireObject : MonoBehaviour
{
    public ParticleSystem buffParticle;
    public Transform buffAreaIndicator;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;

    public StatBuff movementSpeedBuff;
    public BuffAreaCollider buffAreaCollider;
    public HealingArea healingArea;

    private Lumberjack lumberjack;
    private float elapsedTime;
    private float skillDuration;
    private float skillAreaMultiplier;
    private bool isVanishing;

    private float timeToHeal;

    /// <summary>
    /// Stopping the loop here and in OnDestroy keeps the sound from outliving the object.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isVanishing)
        {
            // Fraction of the current heal cycle, e.g. 1.5 s into a 3 s timeToHeal shows 0.5.
            lumberjack.UpdateCampfireIndicator(healingArea.GetCurrentHealElapsedTime() / timeToHeal);
            elapsedTime += Time.deltaTime;
            if (elapsedTime > skillDuration)
            {
                isVanishing = true;
                lumberjack.HideCampfireIndicator();
                healingArea.ClearList();
                soundEffectsManager.SetParameterForCurrentLoopingSound("End", 1);
                animator.Play("Vanish");
            }
        }
    }

    public void DefineParameters(Lumberjack _lumberjack, float _skillDuration, float _skillAreaMultiplier, float _timeToHeal, bool _movSpeedBuffActive, float movSpeedBuffStrength)
    {
        lumberjack = _lumberjack;
        lumberjack.ShowCampfireIndicator();
        skillDuration = _skillDuration;
        skillAreaMultiplier = _skillAreaMultiplier;
        timeToHeal = _timeToHeal;
        // Multiplies, so a 1.3 multiplier makes the indicator and the particle shape 30% larger.
        buffAreaIndicator.localScale *= skillAreaMultiplier;
        ParticleSystem.ShapeModule shape = buffParticle.shape;
        shape.scale *= skillAreaMultiplier;

        healingArea.DefineTimeToHealInsideArea(timeToHeal);
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Cozy_Campfire");

        if (_movSpeedBuffActive)
        {
            // Clones the buff before editing it, so the referenced original keeps its duration and
            // strength.
            movementSpeedBuff = Instantiate(movementSpeedBuff);
            movementSpeedBuff.hasDuration = false;
            movementSpeedBuff.effectStrength = movSpeedBuffStrength;
            buffAreaCollider.SetStatusEffect(movementSpeedBuff, true);
        }
    }

    private void VanishFinished()
    {
        soundEffectsManager.StopLoopSound();
        Destroy(gameObject);
    }
}
