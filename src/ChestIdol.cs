/*
 * A collector idol that pulls bodies in with a point effector and passes a collect modifier to its
 * collector. It can also buff movement speed inside its area. DefineParameters scales the area,
 * sets the suction force and starts the loop sound, but the duration timer only runs after
 * StartSuction. When the time runs out, the loop sound stops and the Close animation plays, and
 * VanishFinished destroys the idol.
 */
using FMODUnity;
using UnityEngine;

public class ChestIdol : MonoBehaviour
{
    public CircleCollider2D suctionCollider;
    public Transform buffAreaIndicator;
    public Animator animator;
    public CollectorCollider collectorCollider;
    public SoundEffectsManager soundEffectsManager;
    public StatBuff movementSpeedBuff;
    public BuffAreaCollider buffAreaCollider;
    public PointEffector2D pointEffector;
    float elapsedTime;
    float skillDuration;
    float skillAreaMultiplier;
    float suctionPower;
    float movementSpeedBuffMultiplier;
    bool isVanishing;
    bool isSucking;

    private void OnDisable()
    {
        // Stopping the loop here and in OnDestroy keeps the sound from outliving the idol.
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    void Update()
    {
        if (!isVanishing && isSucking)
        {
            elapsedTime += Time.deltaTime;
            if(elapsedTime > skillDuration)
            {
                isVanishing = true;
                soundEffectsManager.StopLoopSound();
                animator.Play("Close");
            }
        }
    }

    public void DefineParameters(float _skillDuration, float _skillAreaMultiplier, float _movementSpeedBuffMultiplier, float _suctionPower, float _collectableModifier)
    {
        skillDuration = _skillDuration;
        skillAreaMultiplier = _skillAreaMultiplier;
        movementSpeedBuffMultiplier = _movementSpeedBuffMultiplier;
        suctionPower = _suctionPower;
        collectorCollider.collectableModifier = _collectableModifier;
        pointEffector.forceMagnitude = suctionPower;
        // The indicator and the suction radius scale by the same multiplier, so the visual matches
        // the pull area; for example, 2 doubles both.
        buffAreaIndicator.localScale *= skillAreaMultiplier;
        suctionCollider.radius *= skillAreaMultiplier;


        if (movementSpeedBuffMultiplier > 0)
        {
            // Working on a copy means effectStrength changes only this idol's buff, not the
            // referenced one.
            movementSpeedBuff = Instantiate(movementSpeedBuff);
            movementSpeedBuff.effectStrength = movementSpeedBuffMultiplier;
            buffAreaCollider.SetStatusEffect(movementSpeedBuff, true);
        }
       
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chiselo/Collector_Idol");
        (StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfIconsPlaced(1);
    }

    public void StartSuction()
    {
        // Repeated calls do nothing, so the timer is never restarted.
        if (isSucking)
        {
            return;
        }

        isSucking = true;
    }


    void VanishFinished()
    {
        Destroy(gameObject);
    }
}
