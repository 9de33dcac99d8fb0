/*
 * Turns on every black bar object in the list; no code here turns them off again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackBarHolder : MonoBehaviour
{
    public List<GameObject> blackBars = new List<GameObject>();
    
    public void ActivateBlackBars()
    {
        for (int i = 0; i < blackBars.Count; i++)
        {
            blackBars[i].SetActive(true);
        }
    }
}
