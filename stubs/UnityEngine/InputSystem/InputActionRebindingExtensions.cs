// Stand-in for Unity's Input System (not the real package): InputActionRebindingExtensions (overrides, JSON, interactive rebinding).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            InputBinding binding = action.bindingList[bindingIndex];
            binding.overridePath = path;
            action.bindingList[bindingIndex] = binding;
        }

        public static void RemoveAllBindingOverrides(this InputActionMap actionMap)
        {
            foreach (var action in actionMap.actionList)
                for (int i = 0; i < action.bindingList.Count; i++)
                {
                    InputBinding binding = action.bindingList[i];
                    binding.overridePath = null;
                    action.bindingList[i] = binding;
                }
        }

        /// <summary>
        /// This stub only capitalises the last segment of the effective path, unlike Unity, which
        /// builds the string from the control's display name.
        /// </summary>
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex)
        {
            return action.bindingList[bindingIndex].ToDisplayString();
        }

        /// <summary>
        /// The overrides of every binding, as
        /// {"bindings":[{"action":"Map/Action","index":0,"path":"&lt;Keyboard&gt;/k"}]}.
        /// </summary>
        public static string SaveBindingOverridesAsJson(this InputActionAsset asset)
        {
            var saved = new SavedOverrides();
            foreach (var map in asset.actionMaps)
                foreach (var action in map.actionList)
                    for (int i = 0; i < action.bindingList.Count; i++)
                    {
                        string overridePath = action.bindingList[i].overridePath;
                        if (overridePath == null) continue;
                        // Each entry here keeps the binding's list index and only its path
                        // override, unlike Unity, whose entries name the binding by its id and
                        // also carry interaction and processor overrides.
                        saved.bindings.Add(new SavedOverride { action = map.name + "/" + action.name, index = i, path = overridePath });
                    }
            return JsonSerializer.Serialize(saved);
        }

        public static void LoadBindingOverridesFromJson(this InputActionAsset asset, string json, bool removeExisting = true)
        {
            if (removeExisting)
                foreach (var map in asset.actionMaps) map.RemoveAllBindingOverrides();

            var saved = JsonSerializer.Deserialize<SavedOverrides>(json);
            if (saved?.bindings == null) return;
            foreach (var entry in saved.bindings)
            {
                InputAction action = FindAction(asset, entry.action);
                if (action != null && entry.index >= 0 && entry.index < action.bindingList.Count)
                    action.ApplyBindingOverride(entry.index, entry.path);
            }
        }

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = 0)
        {
            return new RebindingOperation(action, bindingIndex);
        }

        private static InputAction FindAction(InputActionAsset asset, string mapSlashAction)
        {
            int slash = mapSlashAction?.IndexOf('/') ?? -1;
            if (slash < 0) return null;
            InputActionMap map = asset.FindActionMap(mapSlashAction.Substring(0, slash));
            if (map == null) return null;
            string actionName = mapSlashAction.Substring(slash + 1);
            foreach (var action in map.actionList)
                if (action.name == actionName) return action;
            return null;
        }

        private class SavedOverrides
        {
            public List<SavedOverride> bindings { get; set; } = new List<SavedOverride>();
        }

        private class SavedOverride
        {
            public string action { get; set; }
            public int index { get; set; }
            public string path { get; set; }
        }

        /// <summary>
        /// An interactive rebind of one binding. No device is read here: the host or a test
        /// ends it with Complete(controlPath), as the pressed control would, or with Cancel().
        /// </summary>
        public sealed class RebindingOperation : IDisposable
        {
            private Action<RebindingOperation> onComplete;
            private Action<RebindingOperation> onCancel;

            private readonly InputAction action;
            private readonly int bindingIndex;
            private bool started;

            internal RebindingOperation(InputAction action, int bindingIndex)
            {
                this.action = action;
                this.bindingIndex = bindingIndex;
            }

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                onComplete = callback;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                onCancel = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                started = true;
                return this;
            }

            /// <summary>The control at controlPath was pressed: it becomes the binding's override.</summary>
            public void Complete(string controlPath)
            {
                if (!started) throw new InvalidOperationException("The rebinding operation has not been started.");
                started = false;
                action.ApplyBindingOverride(bindingIndex, controlPath);
                onComplete?.Invoke(this);
            }

            public void Cancel()
            {
                if (!started) return;
                started = false;
                onCancel?.Invoke(this);
            }

            public void Dispose()
            {
                started = false;
                onComplete = null;
                onCancel = null;
            }
        }
    }
}
