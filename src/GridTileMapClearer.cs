/*
 * Clears the tilemaps under this object. At call time it collects every TileMapClearer on this
 * object and its children, then has each one clear.
 */
using UnityEngine;

public class GridTilemapClearer : MonoBehaviour
{
    TileMapClearer[] tilemapClearers;
    public void ClearGrid()
    {
        tilemapClearers = GetComponentsInChildren<TileMapClearer>();

        foreach (TileMapClearer tilemapCleaner in tilemapClearers)
        {
            tilemapCleaner.ClearTilemap();
        }
    }
}
