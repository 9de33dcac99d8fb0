/*
 * A fish thrown at a RodrigoDecoy. DefineParameters sizes it, releases a water burst where it
 * starts, and sets a constant velocity that covers the distance to the decoy's position in
 * thrownDuration seconds. FixedUpdate moves it until that time passes, snaps it onto the
 * destination, and destroys the decoy if it still exists.
 */
using UnityEngine;

public class DecoyFishingFish : MonoBehaviour
{
    public GameObject waterBurstPrefab;
    public SkillDamageCollider skillDamageCollider;
    public float waterBurstSizeMultiplier;
    public float thrownDuration;

    public Rigidbody2D rigidBody;

    protected RodrigoDecoy decoy;

    protected bool isGoingToDestination;

    protected Vector2 flyingSpeed;

    protected float elapsedThrownTime;

    protected Vector3 startPosition;
    protected Vector3 destination;

    public void DefineParameters(int damage, float critChance, float sizeMultiplier, RodrigoDecoy _decoy)
    {
        this.transform.localScale = this.transform.localScale * sizeMultiplier;
        // The field itself is multiplied, so the burst spawned below also uses the fish's size
        // factor.
        waterBurstSizeMultiplier *= sizeMultiplier;
        skillDamageCollider.SetAttributes(damage, 0, critChance, true);
        decoy = _decoy;
        destination = decoy.transform.position;

        startPosition = transform.position;

        float xDistance = destination.x - startPosition.x;
        float yDistance = destination.y - startPosition.y;

        // The velocity stays constant: an offset of (3, -1.5) over 0.5 s gives (6, -3) units per
        // second.
        flyingSpeed = new Vector2(xDistance / thrownDuration, yDistance / thrownDuration);

        elapsedThrownTime = 0f;

        isGoingToDestination = true;

        SpawnWaterBurst(damage, critChance);

        // The sprite is flipped when the decoy lies to the left.
        if (destination.x < transform.position.x)
        {
            this.transform.localScale = new Vector3(this.transform.localScale.x * -1f, this.transform.localScale.y, this.transform.localScale.z);
        }
    }

    private void FixedUpdate()
    {
        if (isGoingToDestination)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step; the final snap removes
            // any overshoot from the last step.
            elapsedThrownTime += Time.deltaTime;
            rigidBody.velocity = flyingSpeed;

            if (elapsedThrownTime >= thrownDuration)
            {
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                transform.position = destination;
                DestroyDecoy();
            }
            
        }
    }

    protected void DestroyDecoy()
    {
        if (decoy!= null ) {
            decoy.DestroyDecoy();
        }
    }

    protected void SpawnWaterBurst(int damage, float critChance)
    {
        WaterPillar waterPillar = Instantiate(waterBurstPrefab, transform.position, Quaternion.identity).GetComponent<WaterPillar>();
        waterPillar.DefineParameters(damage, 0f, critChance);
        waterPillar.transform.localScale = waterPillar.transform.localScale * waterBurstSizeMultiplier;
    }

}
