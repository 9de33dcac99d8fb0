// Stand-in for Unity (not the real engine): GameObject.
namespace UnityEngine
{
    public partial class GameObject : Object
    {
        public Transform transform { get; internal set; }
    }
}
