// Stand-in for Unity's UI (not the real package): ScrollRect.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private float vertical;

        /// <summary>The vertical scroll position, 0 at the bottom and 1 at the top.</summary>
        public float verticalNormalizedPosition
        {
            get => vertical;
            set => vertical = System.Math.Clamp(value, 0f, 1f);
        }
    }
}
