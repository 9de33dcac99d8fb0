/*
 * A MonoBehaviour whose Start and Update hooks run no code.
 */
using UnityEngine;

public class StakeLanceImpactWave : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }
}
