/*
 * Lengthens the wave manager's time between spawns by the configured amount.
 */
using UnityEngine;

public class GodOfRelaxationBlessingStatue : BlessingStatue
{
    public float increasesTimeBetweenSpawnsAmount;

    public override void ApplyBlessingsToWaveManager(WaveManager waveManager)
    {
        waveManager.IncreaseTimeBetweenSpawns(increasesTimeBetweenSpawnsAmount);
    }

}
