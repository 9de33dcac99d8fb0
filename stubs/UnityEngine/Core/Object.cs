// Stand-in for Unity (not the real engine): UnityEngine.Object.
namespace UnityEngine
{
    public partial class Object
    {
        public string name { get; set; }
    }
}
