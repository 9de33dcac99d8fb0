/*
 * Fish thrown from its spawn point to a RodrigoDecoy. DefineParameters sets double damage on its
 * collider, computes a constant velocity that covers the distance in thrownDuration and spawns a
 * water burst at the start. FixedUpdate moves it until that time is up, then snaps it to the
 * target and destroys the decoy.
 */
using UnityEngine;

public class TigerSharkFish : MonoBehaviour
{
    public GameObject waterBurstPrefab;
    public SkillDamageCollider skillDamageCollider;
    public float waterBurstSizeMultiplier;

    public float thrownDuration;
    private bool isGoingToDestination;
    public Rigidbody2D rigidBody;
    protected Vector2 flyingSpeed;

    private float elapsedThrownTime;
    private Vector3 startPosition;
    private Vector3 destination;
    private RodrigoDecoy decoy;

    public void DefineParameters(int damage, float critChance, RodrigoDecoy _decoy)
    {
        // The fish hits for double damage with no knockback, while the water burst below uses the
        // plain damage.
        skillDamageCollider.SetAttributes(damage * 2, 0, critChance, true);
        decoy = _decoy;
        // The target is the decoy's position at this moment, so later movement of the decoy is not
        // followed.
        destination = decoy.transform.position;
        startPosition = transform.position;

        float distanceX = destination.x - startPosition.x;
        float distanceY = destination.y - startPosition.y;

        // Velocity is distance over time: 6 units in 0.5 gives 12 per second, so thrownDuration
        // must be above 0.
        flyingSpeed = new Vector2(distanceX / thrownDuration, distanceY / thrownDuration);
        elapsedThrownTime = 0;
        isGoingToDestination = true;

        SpawnWaterBurst(damage, critChance);
    }

    private void FixedUpdate()
    {
        if (isGoingToDestination)
        {
            // Time.deltaTime inside FixedUpdate returns the fixed timestep.
            elapsedThrownTime += Time.deltaTime;

            rigidBody.velocity = flyingSpeed;
            

            if (elapsedThrownTime >= thrownDuration)
            {
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                // Snapping to the destination removes any overshoot left by the last physics step.
                transform.position = destination;
                DestroyDecoy();
            }
        }
    }

    private void DestroyDecoy()
    {
        decoy.DestroyDecoy();
    }


    private void SpawnWaterBurst(int damage, float critChance)
    {
        // The burst appears at the fish's current position, which is the start point when called
        // from DefineParameters.
        GameObject waterBurst = Instantiate(waterBurstPrefab, transform.position, Quaternion.identity);
        WaterPillar pillarScript = waterBurst.GetComponent<WaterPillar>();
        pillarScript.DefineParameters(damage, 0, critChance);
        waterBurst.transform.localScale *= waterBurstSizeMultiplier;
    }
}
