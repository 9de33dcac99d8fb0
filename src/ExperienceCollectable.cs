/*
 * An experience pickup that grants expAmount to the character on contact with the player or a
 * collector, then resets and deactivates for reuse. Its amount can grow through combining, a
 * collector bonus or a single transmutation. ResetCollectable restores the value captured in
 * Awake.
 */
using UnityEngine;


public class ExperienceCollectable : Collectable
{
    public int expAmount;
    public bool givesALevel;


    void Awake()
    {
        // Captures the prefab's amount so that each reset undoes combines, collector bonuses and
        // transmutations.
        originalValue = expAmount;
    }

    private void Update()
    {
        ProcessMotions();
    }

    private void FixedUpdate()
    {
        ProcessLaunch();
        ProcessMagnetize();
    }

    
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/Coin_Pickup");
            collision.GetComponent<Character>().IncreaseExperience(expAmount, givesALevel);
            ResetCollectable();
            gameObject.SetActive(false);
        }
        else if (collision.CompareTag("Collector"))
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/Coin_Pickup");
            // The collector bonus is rounded up. With 10 exp and a modifier of 0.25, ceil(2.5) = 3
            // is added, giving 13, and that total is both credited and recorded in the stats.
            if (collision.GetComponent<CollectorCollider>())
            {
                expAmount += Mathf.CeilToInt(expAmount * collision.GetComponent<CollectorCollider>().collectableModifier);
                (StageStatsManager.instance as SculptorStageStatsManager).IncreaseExpCollectedByCollectorsIdol(expAmount);
            }
            StageManager.instance.player.IncreaseExperience(expAmount, givesALevel);
            ResetCollectable();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroy takes effect later in the frame, so the rest of this method still runs and marks the
    /// pickup magnetized. Unlike the base version, this one leaves the combining collider as it is.
    /// </summary>
    public override void MagnetizeCollectible(Transform _characterTransform)
    {
        if(StageManager.instance.IsStageEnding())
        {
            Destroy(gameObject);
        }

        if (isMagnetized)
            return;

        isLaunched = false;
        characterTransform = _characterTransform;
        isMagnetized = true;
    }

    public override void ResetCollectable()
    {
        base.ResetCollectable();
        expAmount = originalValue;
    }

    /// <summary>
    /// Only the first transmutation replaces the amount; later ones are ignored until a reset.
    /// </summary>
    public override void ApplyTransmutation(int newAmount)
    {
        if (valueAlreadyIncreasedByTransmutation)
            return;

        expAmount = newAmount;
        valueAlreadyIncreasedByTransmutation = true;
    }
}
