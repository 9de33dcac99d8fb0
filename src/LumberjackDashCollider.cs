/*
 * After LearnTagTeam, any trigger contact with a PlayerSummon-tagged object that has a Hatchet
 * makes that hatchet spawn a swirling log.
 */
using UnityEngine;

public class LumberjackDashCollider : MonoBehaviour
{
    private bool isTagTeamLearned = false;

    public void LearnTagTeam()
    {
        isTagTeamLearned = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerSummon") && isTagTeamLearned)
        {
            Hatchet hatchet = collision.GetComponent<Hatchet>();

            if (hatchet != null)
            {
                hatchet.SpawnSwirlingLog();
            }
        }
    }
}
