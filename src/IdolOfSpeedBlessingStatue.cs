/*
 * Shortens the wave manager's time between spawns by the configured amount.
 */
using UnityEngine;

public class IdolOfSpeedBlessingStatue : BlessingStatue
{
    public float decreasesTimeBetweenSpawnsAmount;

    public override void ApplyBlessingsToWaveManager(WaveManager waveManager)
    {
        waveManager.DecreaseTimeBetweenSpawns(decreasesTimeBetweenSpawnsAmount);
    }

}
