// Stand-in for Unity's Input System (not the real package): InputSystemUIInputModule. The scripts
// only import the namespace UnityEngine.InputSystem.UI and use none of its members.
namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : EventSystems.UIBehaviour { }
}
