/*
 * Pulls objects toward itself through a point effector for a set time, then plays an end animation
 * and turns the pull off. DefineParameters picks a stronger force at level 5 and starts a looping
 * sound, which is stopped when the object is disabled or destroyed.
 */
using UnityEngine;

public class SuckingWhirlpool : MonoBehaviour
{
    
    public PointEffector2D pointEffector;
    public float strongerSuckingForce;
    public SoundEffectsManager soundEffectsManager;
    //used for duration management
    public float duration;
    private float elapsedTime;
    public Animator animator;
    private bool isVanishing;

    void Update()
    {
        // isVanishing stops the timer after the first expiry, so "End" plays only once.
        if(!isVanishing){
            elapsedTime += Time.deltaTime;
    
            if(elapsedTime > duration){
                animator.Play("End");
                isVanishing = true;

                //stop the point effector, so that it won't attract enemies outisde the collision area.
                pointEffector.forceMagnitude = 0;
            }
        }

    }

    public void DefineParameters(int currentLevel){
        // Only level 5 changes the force; every other level keeps the force set on the effector.
        if(currentLevel == 5){
            pointEffector.forceMagnitude = strongerSuckingForce;
        }

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Wild_Whirlpool");
    }

    void OnDisable(){

        soundEffectsManager.StopLoopSound();
    }

    void OnDestroy(){

        soundEffectsManager.StopLoopSound();
    }
}
