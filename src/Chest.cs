/*
 * Pickup that, on touching a Player-tagged collider, gives its gold amount and chest type to that
 * Character and destroys itself.
 */
using UnityEngine;

public class Chest : Collectable
{
    public ChestType chestType;
    public int goldAmount;

    /// <summary>
    /// Runs every physics step, so a set isLaunched is cleared within one step.
    /// </summary>
    protected override void ProcessLaunch()
    {
        if (isLaunched)
        {
            isLaunched = false;
        }
    }

    void FixedUpdate()
    {
        ProcessLaunch();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            collision.GetComponent<Character>().CollectChest(goldAmount, chestType);
            Destroy(gameObject);
        }
    }
}
