/*
 * Steers a physics body toward a given target by adding force on each physics step and capping its
 * speed, and ends when it reaches the target. DefineParameters sets the target and the collider's
 * damage and starts the chase. The object is destroyed once the target is gone or inactive, and on
 * arrival unless a stop animation plays.
 */
using UnityEngine;

public class PlayerHomingProjectile : MonoBehaviour
{
    public float movingSpeed;
    protected float elapsedTime;
    public bool hasStopAnimation;
    public Rigidbody2D rigidBody;
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;

    protected Transform target;
    protected bool foundTarget;

    public void DefineParameters(int damage, float knockbackStrength, float critChance, Transform _target){

        target = _target;

        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance);

        foundTarget = true;
    }

    private void FixedUpdate(){

        if(foundTarget){

            FollowTarget();
            // Arrival means being within 0.01 units; clearing foundTarget stops further steering
            // while the stop animation runs.
            if(target != null && Vector3.Distance(target.position, transform.position) < 0.01f){ //hit the target, must start the stop timer, so it can dissapear
                foundTarget = false;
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

    }

    private void FollowTarget()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        if (!target.gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 dir = (target.position - transform.position).normalized;

        // Flips the object horizontally to face the target; a dir.x of exactly 0 counts as facing
        // left.
        if (dir.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
        }

        rigidBody.AddForce(dir * movingSpeed);

        // Caps the speed at movingSpeed: with movingSpeed 5 and a current speed of 7, the velocity
        // keeps its direction and is scaled down to 5.
        if (rigidBody.velocity.sqrMagnitude > movingSpeed * movingSpeed)
        {
            rigidBody.velocity = rigidBody.velocity.normalized * movingSpeed;
        }
    }
}
