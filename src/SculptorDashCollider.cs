/*
 * Caps how many statues one Sculptor dash can sculpt. InitializeDash resets the count at each dash
 * start, and the count rises only when a statue accepts the maneuver.
 */
using UnityEngine;

public class SculptorDashCollider : MonoBehaviour
{
    int sculptManeuverStatueLimit;
    int currentSculptManeuverStatuesHit;

    public void SetParameters(int _sculptManeuverStatueLimit)
    {
        sculptManeuverStatueLimit = _sculptManeuverStatueLimit;
    }

    public void InitializeDash()
    {
        currentSculptManeuverStatuesHit = 0;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A limit of 0 turns the maneuver off entirely.
        if (collision.CompareTag("Statue") 
            && sculptManeuverStatueLimit > 0 
            && currentSculptManeuverStatuesHit < sculptManeuverStatueLimit)
        {
            if (collision.GetComponent<SculptorStatue>().ReactToSculptingManeuver())
            {
                currentSculptManeuverStatuesHit++;
            }
        }
    }
}
