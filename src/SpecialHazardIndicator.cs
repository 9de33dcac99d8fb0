/*
 * Reparents itself onto the first Canvas found on the character or its children, with unit scale,
 * at that canvas's origin.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpecialHazardIndicator : MonoBehaviour
{
    private Character character;

    public void DefineCharacter(Character _character)
    {
        character = _character;

        transform.parent = character.transform.GetComponentInChildren<Canvas>().transform;
        transform.localScale = new Vector3(1, 1, 1);
        transform.localPosition = Vector2.zero;
    }

    void Update()
    {
        
    }
}
