using UnityEngine;

/// <summary>
/// Trigger area that may heal the player by one point on contact, with an independent roll each
/// entry.
/// </summary>
public class PlayerHealingCollider : MonoBehaviour
{
    public float healingChance;
    public bool disappearWhenPlayerHealed;
    public GameObject areaObject;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            if(Random.Range(0f, 1f) < healingChance)
            {
                StageManager.instance.player.HealCharacter(1);
            }

            // The area object is destroyed on player contact whether or not the healing roll
            // succeeded.
            if(disappearWhenPlayerHealed)
            {
                Destroy(areaObject);
            }
        }
    }
}
