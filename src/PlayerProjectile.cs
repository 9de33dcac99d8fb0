/*
 * Moves straight along its own right axis at movingSpeed units per second. After timeToDisappear
 * seconds it either plays a stop animation or destroys itself, and DefineParameters only forwards
 * damage values to the collider.
 */
using UnityEngine;

public class PlayerProjectile : MonoBehaviour
{
    public float movingSpeed;
    public float timeToDisappear;
    protected float elapsedTime;
    public bool hasStopAnimation;
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;

    public void DefineParameters(int damage, float knockbackStrength, float critChance){
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        if(elapsedTime > timeToDisappear){
            // Resetting the timer restarts the countdown, so with a stop animation Play is called
            // again every timeToDisappear seconds.
            elapsedTime = 0;
            if(hasStopAnimation){
                if(animator != null){
                    animator.Play("Stop");
                }
                else{
                    Destroy(gameObject);
                }
            }
            else{ //only disappear
                Destroy(gameObject);
            }

        }
    }

    private void FixedUpdate(){

        transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
        
    }
}
