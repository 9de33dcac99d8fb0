// Stand-in for Unity's UIElements (not the real package): the scripts name the namespace in a using
// and use none of its types; VisualElement is here only so that the namespace exists.
namespace UnityEngine.UIElements
{
    public class VisualElement { }
}
