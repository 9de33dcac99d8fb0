// Stand-in for Unity's UI (not the real package): LayoutRebuilder, CanvasScaler and AspectRatioFitter.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        /// <summary>Recomputes a layout at once; there is no layout engine here, so nothing changes.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        /// <summary>0 scales the canvas by the screen's width, 1 by its height.</summary>
        public float matchWidthOrHeight { get; set; }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode
        {
            None,
            WidthControlsHeight,
            HeightControlsWidth
        }

        public AspectMode aspectMode { get; set; }
    }
}
