// Stand-in for Unity's Input System (not the real package): InputUser. The scripts only import
// the namespace UnityEngine.InputSystem.Users and use none of its members.
namespace UnityEngine.InputSystem.Users
{
    public struct InputUser { }
}
