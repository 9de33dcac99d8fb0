// Stand-in for Unity's UI (not the real engine): Canvas, the root of a UI.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        /// <summary>Brings layout up to date; there is no layout engine here, so nothing is pending.</summary>
        public static void ForceUpdateCanvases() { }
    }
}
