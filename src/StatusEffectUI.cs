/*
 * Tags an effect icon with the name used to find and remove it.
 */
using UnityEngine;

public class StatusEffectUI : MonoBehaviour
{
    public string effectName;
}
