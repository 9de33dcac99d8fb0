/*
 * Flies a thrown fish at constant velocity to a set point, stops it there and, for one rolled
 * outcome, drops a healing pickup. DefineParameters must run first: it computes the velocity,
 * detaches the landing marker and sets up the damage collider and animator from the boot flag and
 * a weighted roll. FixedUpdate moves the body until the throw time ends, then snaps it to the
 * destination.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishProjectile : MonoBehaviour
{
    public Animator animator;
    public Rigidbody2D rigidBody;
    public GameObject destinationIndicator;
    public float thrownDuration;
    public GameObject healingCollectable;
    public SkillDamageCollider skillDamageCollider;
    public List<float> outcomeChances = new List<float>();

    private bool isGoingToDestination;
    protected Vector2 flyingSpeed;
    private float elapsedThrownTime;
    private Vector3 startPosition;
    private Vector3 destination;
    private int outcomeIndex;

    private void OnDestroy()
    {
        // The indicator is unparented in DefineParameters, so it no longer dies with this object
        // and has to be destroyed here.
        Destroy(destinationIndicator);
    }

    public void DefineParameters(Vector3 _destination, int _skillDamage, float _skillKnockback, float _critChance, bool isBoot, bool _otherOutcomesUnlocked)
    {
        destination = _destination;
        startPosition = transform.position;
        float x = destination.x - startPosition.x;
        float y = destination.y - startPosition.y;
        // Displacement divided by flight time gives a velocity that covers the distance in exactly
        // thrownDuration; e.g. a target 3 units right with thrownDuration 0.5 gives (6, 0).
        flyingSpeed = new Vector2(x / thrownDuration, y / thrownDuration);
        elapsedThrownTime = 0;
        isGoingToDestination = true;

        destinationIndicator.transform.parent = null;
        destinationIndicator.transform.position = destination;

        if (isBoot)
        {
            skillDamageCollider.SetAttributes(1, _skillKnockback, _critChance, true);
            animator.Play("Boot");
        }
        else
        {
            // Without the unlock, outcomeIndex keeps its default 0, so neither the crit bonus nor
            // the heal drop can happen.
            if (_otherOutcomesUnlocked)
            {
                outcomeIndex = DefineOutcome();

                if (outcomeIndex == 0)
                {
                    skillDamageCollider.SetAttributes(_skillDamage, _skillKnockback, _critChance, true);
                }
                else if (outcomeIndex == 1)
                {
                    // Outcome 1 adds a flat 0.25 to crit chance; outcome 2 deals normal damage and
                    // pays off on landing through DropHealth.
                    skillDamageCollider.SetAttributes(_skillDamage, _skillKnockback, _critChance + 0.25f, true);
                }
                else
                {
                    skillDamageCollider.SetAttributes(_skillDamage, _skillKnockback, _critChance, true);
                }

                animator.SetFloat("outcomeIndex", (float)outcomeIndex);
            }
            else
            {
                skillDamageCollider.SetAttributes(_skillDamage, _skillKnockback, _critChance, true);
            }
        }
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
                // Snapping removes the overshoot of the last step, which can run past
                // thrownDuration.
                transform.position = destination;

                if (outcomeIndex == 2)
                    DropHealth();
            }
        }
    }

    public int DefineOutcome()
    {
        float totalChance = 0f;
        int chosenIndex = 0;

        for (int i = 0; i < outcomeChances.Count; i++)
            totalChance += outcomeChances[i];

        // Roulette selection: the roll lands in the first bucket whose running sum exceeds it;
        // weights 0.5, 0.3, 0.2 and a roll of 0.65 pass 0.5 and stop at 0.8, giving index 1. Empty
        // or all-zero weights leave index 0.
        float randomPoint = UnityEngine.Random.Range(0f, totalChance);
        float chanceSum = 0f;

        for (int i = 0; i < outcomeChances.Count; i++)
        {
            chanceSum += outcomeChances[i];

            if (randomPoint < chanceSum)
            {
                chosenIndex = i;
                break;
            }
        }

        return chosenIndex;
    }

    public void HideIndicator()
    {
        destinationIndicator.gameObject.SetActive(false);
    }

    protected void DropHealth()
    {
        // Reuses a pooled pickup looked up by the prefab's name; only when the pool has none is a
        // new one created and registered.
        GameObject healObj = CollectablesManager.instance.GetCollectableFromPool(healingCollectable.name);
        
        if(healObj == null)
        {
            healObj = Instantiate(healingCollectable, transform.position, Quaternion.identity);
            CollectablesManager.instance.AddCollectableToPool(healObj);
        }
        else
        {
            healObj.transform.position = transform.position;
            healObj.SetActive(true);
        }
        float yRand = UnityEngine.Random.Range(-0.4f, 0.4f);
        float xRand = UnityEngine.Random.Range(-0.4f, 0.4f);
        Vector3 startPoint = new Vector3(xRand, yRand, 0);
        Vector3 endPoint = transform.position + startPoint;

        healObj.GetComponent<Collectable>().LaunchProjectile(endPoint);
    }
}
