// Stand-in for Unity's Localization package (not the real package): LocalizeStringEvent (the scripts only require it).
namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
    }
}
