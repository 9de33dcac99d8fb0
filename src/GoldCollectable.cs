/*
 * A gold pickup with the same flow as the experience pickup: touching the player or a collector
 * adds goldAmount to the character, then the object resets and is deactivated for reuse. The value
 * captured in Awake is restored on reset, which undoes combines, collector bonuses and a
 * transmutation.
 */
using UnityEngine;


public class GoldCollectable : Collectable
{
    public int goldAmount;

    void Awake()
    {
        originalValue = goldAmount;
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
            collision.GetComponent<Character>().IncreaseGoldAmount(goldAmount, false);
            ResetCollectable();
            gameObject.SetActive(false);
        }
        else if (collision.CompareTag("Collector"))
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/Coin_Pickup");

            if (collision.GetComponent<CollectorCollider>())
            {

                // Rounded up: 7 gold with a 0.5 modifier adds ceil(3.5) = 4, so 11 is both
                // credited and recorded.
                goldAmount += Mathf.CeilToInt(goldAmount * collision.GetComponent<CollectorCollider>().collectableModifier);
                (StageStatsManager.instance as SculptorStageStatsManager).IncreaseGoldCollectedByCollectorsIdol(goldAmount);
            }

            StageManager.instance.player.IncreaseGoldAmount(goldAmount, false);
            ResetCollectable();
            gameObject.SetActive(false);
        }
    }

    public override void ResetCollectable()
    {
        base.ResetCollectable();
        goldAmount = originalValue;
    }

    /// <summary>
    /// Only the first transmutation takes effect until the next reset.
    /// </summary>
    public override void ApplyTransmutation(int newAmount)
    {
        if (valueAlreadyIncreasedByTransmutation)
            return;

        goldAmount = newAmount;
        valueAlreadyIncreasedByTransmutation = true;
    }

}
