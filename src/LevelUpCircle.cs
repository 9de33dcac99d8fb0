/*
 * Pickup that grants one experience through Character on touching a Player-tagged collider, then
 * deactivates itself.
 */
using UnityEngine;

public class LevelUpCircle : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<Character>().IncreaseExperience(1, true);
            gameObject.SetActive(false);
        }
    }
}
