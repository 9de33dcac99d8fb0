/*
 * Flies this object in a straight line from where it stands to a chosen point in a fixed time. It
 * grows a circle on a separate ground indicator during the flight and can spawn an explosion when
 * it lands. DefineProjectileParameters stores damage, knockback and crit chance and passes them to
 * the attached collider. DefineProjectileDestination records the start and end points, works out a
 * constant velocity and starts the flight, after which FixedUpdate calls MoveProjectile on each
 * physics step until the time runs out.
 */
using UnityEngine;

//  This class can be baseclass for the different projectiles used by the player, it travels all the way specified, starting in the casters position.
public class PlayerArchProjectile : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public GameObject destinationIndicator;
    public Transform circleArea;
    public float thrownDuration;
    public Rigidbody2D rigidBody;
    protected bool isGoingToDestination = false;
    protected float elapsedThrownTime;
    protected Vector2 startPosition;
    /// <summary>
    /// Units per second on each axis, held constant for the whole flight.
    /// </summary>
    protected Vector2 flyingSpeed;
    protected Vector2 finalIndicatorScale;
    protected Vector2 destination;
    protected int damage;
    protected float knockback;
    protected float critChance;

    public bool spawnExplosionWhenHittingGround = false;
    public GameObject explosionPrefab;
    public bool disappearAfterExplosion = false;

    public SpriteRenderer spriteRenderer;

    //---------------------------------//

    void OnDestroy(){

        // The indicator is unparented when the flight starts, so it would otherwise outlive the
        // projectile.
        Destroy(destinationIndicator.gameObject); //destroy the indicator object when this projectile is destroyed.

    }

//---------------------------------//

    public void DefineProjectileParameters(int _damage, float _knockback, float _critChance){

        damage = _damage;
        knockback = _knockback;
        critChance = _critChance;
        skillDamageCollider.SetAttributes(_damage, _knockback, _critChance);

    }

//---------------------------------//

    public void DefineProjectileDestination(Vector3 position){

        destination = position;
        startPosition = transform.position;

        //defines how fast the projectile must move, in both x and y axis.
        float xAxis = destination.x - startPosition.x;
        float yAxis = destination.y - startPosition.y;
        // Dividing the offset by the duration makes the flight take exactly thrownDuration
        // seconds: going from (0,0) to (4,2) with thrownDuration 2 gives (2,1) per second.
        // thrownDuration must be above zero.
        flyingSpeed = new Vector2(xAxis / thrownDuration, yAxis / thrownDuration);

        destinationIndicator.transform.parent = null;//separate it from player
        destinationIndicator.transform.position = destination; //ajust its destination
        finalIndicatorScale = circleArea.localScale; //sets the final scale for the circle area so the animations work properly
        // Resetting the timer here means a second call restarts the flight from the current
        // position.
        elapsedThrownTime = 0;
        isGoingToDestination = true;

        destinationIndicator.gameObject.SetActive(true);

    }

//---------------------------------//

    void Update(){

    }

//---------------------------------//

    private void FixedUpdate(){

        MoveProjectile();

    }

//---------------------------------//

    void OnDisable(){

        HideIndicator();

    }

//---------------------------------//

    protected virtual void MoveProjectile(){

        if(isGoingToDestination){

            // This runs from FixedUpdate, where Time.deltaTime is the fixed physics step.
            elapsedThrownTime += Time.deltaTime;
            rigidBody.velocity = flyingSpeed;
            // The circle grows in step with the flight, so halfway through it is at half the final
            // scale; Lerp clamps any overshoot past the end.
            circleArea.localScale = Vector2.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);

            if(elapsedThrownTime >= thrownDuration){

                // Snaps scale and position to their exact end values, because the fixed steps
                // rarely land precisely on thrownDuration.
                circleArea.localScale = finalIndicatorScale;
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                transform.position = destination;

                if(spawnExplosionWhenHittingGround){

                    SpawnExplosion();

                    if (disappearAfterExplosion){
                        // Only reached when an explosion was spawned; otherwise the projectile
                        // stays at the destination.
                        Destroy(gameObject);
                    }

                }

            }

        }

    }

//---------------------------------//

    public void HideIndicator(){

        destinationIndicator.gameObject.SetActive(false);

    }

    protected virtual void SpawnExplosion(){

        // The explosion appears at the landing point and, if it carries a SkillDamageCollider,
        // gets this projectile's damage, knockback and crit chance.
        GameObject spawnedExplosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        SkillDamageCollider explosionDamageCollider = spawnedExplosion.GetComponent<SkillDamageCollider>();
        if(explosionDamageCollider != null){
            explosionDamageCollider.SetAttributes(damage, knockback, critChance);
        }

    }

    private void ChangeSortingLayer(){
        spriteRenderer.sortingLayerName = "Background";
        spriteRenderer.sortingOrder = -5;
    }
}
