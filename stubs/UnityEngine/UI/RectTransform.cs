// Stand-in for Unity's UI (not the real engine): RectTransform, a Transform with a rectangle.
namespace UnityEngine
{
    public partial class RectTransform
    {
        /// <summary>
        /// The position relative to the anchors. With no layout engine here, the anchors are taken to
        /// sit at the parent's origin, so this is the x and y of localPosition.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { Vector3 p = localPosition; localPosition = new Vector3(value.x, value.y, p.z); }
        }

        /// <summary>The rectangle's width and height (its anchors are taken to coincide).</summary>
        public Vector2 sizeDelta { get; set; }

        /// <summary>The rectangle in local space, centred on the pivot.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }
}
