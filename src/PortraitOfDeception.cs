/*
 * Each time timeToSpawnMimic seconds of battle pass, rolls once against chanceToAppear and may
 * spawn one prefab chosen at random from mimicPrefabs. The timer restarts at battle start and
 * after each check. With the defaults, a check every 120 s at 0.2 gives on average one mimic per
 * 600 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortraitOfDeception : BlessingStatue
{
	public float timeToSpawnMimic = 120f;
	public float chanceToAppear = 0.2f;

	public List<GameObject> mimicPrefabs = new List<GameObject>();

	private float elapsedTime;

	public override void InitiateInsideBattleVariables()
	{
		base.InitiateInsideBattleVariables();
		elapsedTime = 0;
	}
	public override void ProcessBlessingStatueUpdate()
	{
		elapsedTime += Time.deltaTime;

		if(elapsedTime > timeToSpawnMimic)
		{
			elapsedTime = 0f;

			if(Random.Range(0.0f, 1.0f) < chanceToAppear)
			{
				// The integer Random.Range excludes its upper bound, so any index from 0 to Count
				// - 1 can be chosen.
				int chosenMimicIndex = Random.Range(0, mimicPrefabs.Count);
				StageManager.instance.SpawnSpecificEnemy(mimicPrefabs[chosenMimicIndex]);
			}

		}
	}
}
