/*
 * Passes the renderer's visibility changes on to the statue as its off-screen state.
 */
using UnityEngine;

public class OffScreenStatueChecker : MonoBehaviour
{
    public SculptorStatue statue;
    private void OnBecameVisible()
    {
        statue.SetOffScreenStatus(false);
    }

    private void OnBecameInvisible()
    {
        statue.SetOffScreenStatus(true);
    }
}
