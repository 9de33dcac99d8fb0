/*
 * Trigger area that raises the outcome chances of random-outcome player objects entering it.
 * DefineParameters sets which increases apply and by how much. The great-outcome increase goes to
 * the Outcome.Good slot and the perfect-outcome increase to the Outcome.Great slot, each only when
 * its flag is set.
 */
using UnityEngine;

public class SkillChanceIncreasingCollider : MonoBehaviour
{
    private bool shouldIncreaseGreatOutcomes;
    private bool shouldIncreasePerfectOutcomes;
    private float greatOutcomeChanceIncrease;
    private float perfectOutcomeChanceIncrease;

    /// <summary>
    /// Must be called before objects enter, because until then both flags are false and entries
    /// change nothing.
    /// </summary>
    public void DefineParameters(bool _shouldIncreaseGreatOutcomes, float _greatOutcomeChanceIncrease, bool _shouldIncreasePerfectOutcomes, float _perfectOutcomeChanceIncrease)
    {
        shouldIncreaseGreatOutcomes = _shouldIncreaseGreatOutcomes;
        shouldIncreasePerfectOutcomes = _shouldIncreasePerfectOutcomes;
        greatOutcomeChanceIncrease = _greatOutcomeChanceIncrease;
        perfectOutcomeChanceIncrease = _perfectOutcomeChanceIncrease;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects tagged PlayerObject that also carry RandomOutcomePlayerObject are affected,
        // and each new entry calls AffectOutcomeChance again, so an object entering twice is
        // adjusted twice.
        if (collision.CompareTag("PlayerObject"))
        {
            RandomOutcomePlayerObject playerObject = collision.GetComponent<RandomOutcomePlayerObject>();
            if (playerObject)
            {
                if (shouldIncreaseGreatOutcomes)
                    playerObject.AffectOutcomeChance((int)RandomOutcomePlayerObject.Outcome.Good, greatOutcomeChanceIncrease);

                if (shouldIncreasePerfectOutcomes)
                    playerObject.AffectOutcomeChance((int)RandomOutcomePlayerObject.Outcome.Great, perfectOutcomeChanceIncrease);
            }
        }
    }
}
