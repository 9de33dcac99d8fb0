/*
 * Projectile that flies at a constant velocity to a chosen point in thrownDuration and marks that
 * point with a detached indicator while in flight. On arrival it spawns a water pillar carrying
 * its damage, crit chance and skill ID, then hides the indicator and destroys itself. OnDestroy
 * then removes the indicator.
 */
using UnityEngine;

public class WaterProjectile : MonoBehaviour
{
    public GameObject waterBurstPrefab;
    public GameObject destinationIndicator;
    public float thrownDuration;
    public Rigidbody2D rigidBody;
    protected bool isGoingToDestination;
    protected Vector2 flyingSpeed;

    protected float elapsedThrownTime;
    protected Vector3 startPosition;
    protected Vector3 destination;
    private int damage;
    private float critChance;

    private int skillID;

    /// <summary>
    /// Must be called after spawning, because until then isGoingToDestination is false and the
    /// projectile stays still.
    /// </summary>
    public void DefineParameters(Vector2 _destination, int _damage, float _critChance, int _skillID)
    {
        damage = _damage;
        critChance = _critChance;
        destination = _destination;
        startPosition = transform.position;

        float distanceX = destination.x - startPosition.x;
        float distanceY = destination.y - startPosition.y;

        // Constant velocity from distance over time: from (0,0) to (3,-4) in 0.5 gives (6,-8) per
        // second, so thrownDuration must be above 0.
        flyingSpeed = new Vector2(distanceX / thrownDuration, distanceY / thrownDuration);
        elapsedThrownTime = 0;
        isGoingToDestination = true;

        //Indicate destination
        destinationIndicator.transform.parent = null;
        // The indicator was unparented just before this, so it stays at the destination instead of
        // moving with the projectile.
        destinationIndicator.transform.position = destination;
        skillID = _skillID;
    }

    private void FixedUpdate()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;

            rigidBody.velocity = flyingSpeed;
            

            if (elapsedThrownTime >= thrownDuration)
            {
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                // Snapping to the destination before spawning puts the pillar exactly on the
                // target, whatever the last physics step overshot.
                transform.position = destination;
                SpawnWaterBurst();
                destinationIndicator.gameObject.SetActive(false);
                // Destroying the projectile runs OnDestroy, which removes the detached indicator.
                Destroy(this.gameObject);
            }
        }
    }

    protected void SpawnWaterBurst()
    {
        GameObject waterBurst = Instantiate(waterBurstPrefab, transform.position, Quaternion.identity);
        WaterPillar pillarScript = waterBurst.GetComponent<WaterPillar>();
        pillarScript.DefineParameters(damage, 0, critChance);
        pillarScript.skillDamageCollider.skillID = skillID;
    }

    private void OnDestroy()
    {
        // The indicator no longer has this object as its parent, so it has to be destroyed
        // separately.
        Destroy(destinationIndicator);
    }
}
