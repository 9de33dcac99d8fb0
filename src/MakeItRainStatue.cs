/*
 * Counts stage ends and drops coins around the player only while the count equals runAmountNeeded.
 * With the starting count of 0, the count goes 1, then 2 (coins drop during that stage), then 3,
 * and the next update resets it to 0. Drops repeat every timeBetweenCoinDrops seconds during the
 * active stage, at a random point within 1.5 units of the player.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MakeItRainStatue", menuName = "BlessingSystem/MakeItRainStatue")]
public class MakeItRainStatue : BlessingStatue
{
    public GameObject coinDropPrefab;

    public float timeBetweenCoinDrops;

    [SerializeField]
    private int currentRuns;
    private int runAmountNeeded = 2;

    private float elapsedTime;

    public override void ProcessBlessingStatueUpdate()
    {
        if(currentRuns == runAmountNeeded)
        {
			elapsedTime += Time.deltaTime;

			if (elapsedTime > timeBetweenCoinDrops)
			{
				elapsedTime = 0;

				Vector3 randomPositionOffset = Random.insideUnitCircle * 1.5f;

				Instantiate(coinDropPrefab, StageManager.instance.player.transform.position + randomPositionOffset, Quaternion.identity);
			}
		}
        else if(currentRuns > runAmountNeeded)
        {
            currentRuns = 0;
            elapsedTime = 0;
        }
    }

    public override void ReactToStageEnd(bool isVictory)
    {
        elapsedTime = 0;
        currentRuns++;
    }
}
