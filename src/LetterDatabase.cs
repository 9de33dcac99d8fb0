/*
 * Asset holding the list of Letter assets, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.Rendering;

public class LetterDatabase : ScriptableObject
{
    public List<Letter> letters = new();
}
