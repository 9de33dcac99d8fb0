// Stand-in for Unity's Tilemaps package (not the real package): Tilemap. No tiles are placed by the stand-in,
// so clearing leaves it as empty as it was.
namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour
    {
        public void ClearAllTiles() { }
    }
}
