// Stand-in for Unity's Input System (not the real package): InputActionMap, InputActionAsset, InputActionReference.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>A named set of actions ("Player", "UI").</summary>
    public class InputActionMap
    {
        internal readonly List<InputAction> actionList = new List<InputAction>();

        public InputActionMap(string name = null)
        {
            this.name = name;
        }

        InputActionMap() { } // for an action asset read by Resources.Load (the map's name is set after)

        public string name { get; private set; }

        public InputAction AddAction(string name, string binding = null)
        {
            var action = new InputAction(name, binding);
            action.actionMap = this;
            actionList.Add(action);
            return action;
        }
    }

    /// <summary>The asset of action maps that PlayerInput and the settings use.</summary>
    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputActionMap> maps = new List<InputActionMap>();

        public IReadOnlyList<InputActionMap> actionMaps => maps;

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap(name);
            maps.Add(map);
            return map;
        }

        /// <summary>The map of that name (case-insensitive, as Unity), or null.</summary>
        public InputActionMap FindActionMap(string nameOrId)
        {
            foreach (var map in maps)
                if (string.Equals(map.name, nameOrId, System.StringComparison.OrdinalIgnoreCase)) return map;
            return null;
        }
    }

    /// <summary>A reference to one action, as an inspector field holds it.</summary>
    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.action = action;
            return reference;
        }
    }
}
