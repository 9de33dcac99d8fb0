/*
 * Holds the Chisel that spawned this thrust, set through DefineParameters right after
 * instantiation.
 */
using UnityEngine;

public class ChiselSwipe : MonoBehaviour
{
    private Chisel chisel;

    private void Awake()
    {

    }

    public void DefineParameters(Chisel _chisel)
    {
        chisel = _chisel;
    }
}
