/*
 * Passes one camera to each exit pointer at Start and then updates every pointer once a frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExitPointerManager : MonoBehaviour
{
    public Camera pointersCamera;
    public List<ExitPointer> pointers;


    private void Start()
    {
        foreach (ExitPointer pointer in pointers)
        {
            pointer.InitializePointer(pointersCamera);
        }
    }

    void Update()
    {
        foreach(ExitPointer pointer in pointers)
        {
            pointer.UpdatePointer();
        }
    }
}
