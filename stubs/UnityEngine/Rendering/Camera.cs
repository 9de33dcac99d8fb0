// Stand-in for Unity's Camera (not the real engine): an orthographic camera looking down +z from its transform;
// its screen is the Screen's size. ScreenToWorldPoint and WorldToScreenPoint do the orthographic mapping.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The enabled camera on an active GameObject tagged "MainCamera", else the first such camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in GameObject.Live.ToArray())
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    foreach (Component c in go.components)
                    {
                        if (!(c is Camera cam) || cam.destroyed || !cam.enabled) continue;
                        if (go.CompareTag("MainCamera")) return cam;
                        if (first == null) first = cam;
                    }
                }
                return first;
            }
        }

        float HalfHeight => orthographicSize;
        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
                c.y + (position.y / Screen.height * 2f - 1f) * HalfHeight,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                ((position.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
                ((position.y - c.y) / HalfHeight + 1f) / 2f * Screen.height,
                position.z - c.z);
        }
    }
}
