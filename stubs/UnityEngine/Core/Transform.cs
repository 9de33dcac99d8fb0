// Stand-in for Unity (not the real engine): Transform.
namespace UnityEngine
{
    public partial class Transform : Component { }
}
