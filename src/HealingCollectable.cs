/*
 * A healing pickup that uses the shared motion code and heals the character by healAmount when it
 * touches the player or a collector, then resets and deactivates. Its reset only clears the base
 * timers and flags, since it stores no original value.
 */
using UnityEngine;

public class HealingCollectable : Collectable
{
    public int healAmount;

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
            soundEffectsManager.PlaySound("event:/SFX/UI/Material_Pickup");
            collision.GetComponent<Character>().HealCharacter(healAmount);
            ResetCollectable();
            gameObject.SetActive(false);
        }
        else if (collision.CompareTag("Collector"))
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/Material_Pickup");
            StageManager.instance.player.HealCharacter(healAmount);
            ResetCollectable();
            gameObject.SetActive(false);
        }
    }
}
