/*
 * Asset holding the list of News assets, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.Rendering;

public class NewsDatabase : ScriptableObject
{
    public List<News> news = new();
}
