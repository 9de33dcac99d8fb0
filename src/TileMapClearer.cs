using UnityEngine;
using UnityEngine.Tilemaps;

public class TileMapClearer : MonoBehaviour
{
    Tilemap tilemap;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void ClearTilemap()
    {
        // The Tilemap is looked up on first use and then cached.
        if (tilemap == null)
        {
            tilemap = gameObject.GetComponent<Tilemap>();
        }

        tilemap.ClearAllTiles();
    }
}
