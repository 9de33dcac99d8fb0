/*
 * Applies a debuff to a Player-tagged collider that enters the trigger and removes it on exit;
 * ClearList lets the owning bomb strip it from whoever is still inside when the puddle ends.
 */
using UnityEngine;

public class BlobBombPuddle : MonoBehaviour
{
    public CaramelizedDebuff caramelizedDebuff;

    /// <summary>
    /// Holds only the latest Player to enter; a second entry overwrites it, so ClearList reaches
    /// only that one.
    /// </summary>
    public Character characterInside;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Character character = collision.GetComponent<Character>();
            character.ApplyStatusEffect(caramelizedDebuff);
            characterInside = character;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<Character>().RemoveStatusEffect(caramelizedDebuff);
            characterInside = null;
        }
    }

    public void ClearList()
    {
        if (characterInside != null)
        {
            characterInside.RemoveStatusEffect(caramelizedDebuff);
            characterInside = null;
        }
    }
}
