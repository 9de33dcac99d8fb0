// Stand-in for Unity's EventSystems (not the real package): EventSystem, which keeps the selected object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        /// <summary>The active event system; an enabled EventSystem makes itself current.</summary>
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        protected void OnEnable()
        {
            current = this;
        }
    }
}
