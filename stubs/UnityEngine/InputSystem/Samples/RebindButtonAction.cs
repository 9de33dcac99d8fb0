// Stand-in for the Input System's rebinding sample component (not the real sample), under the
// project's name RebindButtonAction; written from its callers (RebindSettingUIOption).
using System;
using TMPro;
using UnityEngine.Events;

namespace UnityEngine.InputSystem.Samples.RebindUI
{
    /// <summary>
    /// A button that rebinds one binding of one action and shows the binding's display string.
    /// </summary>
    public class RebindButtonAction : MonoBehaviour
    {
        public InputActionReference actionReference;

        /// <summary>Index of the binding in the action's bindings.</summary>
        public int bindingIndex;

        /// <summary>Shows the binding's display string.</summary>
        public TextMeshProUGUI bindingText;

        /// <summary>
        /// Invoked when a rebind stops, completed or canceled. The scene joins it to
        /// ControlsSettingsCategoryManager.FinishRebind, which unblocks menu input.
        /// </summary>
        public UnityEvent stopRebindEvent = new UnityEvent();

        /// <summary>The rebind in progress, or null. The host or a test ends it with Complete(path) or Cancel().</summary>
        [NonSerialized]
        private InputActionRebindingExtensions.RebindingOperation rebindOperation;

        public InputActionRebindingExtensions.RebindingOperation ongoingRebind => rebindOperation;

        private void OnEnable()
        {
            UpdateBindingDisplay();
        }

        private void OnDisable()
        {
            // A rebind left open when the menu closes is dropped, and the menu is unblocked.
            if (rebindOperation != null) rebindOperation.Cancel();
        }

        public void StartInteractiveRebind()
        {
            if (actionReference == null || actionReference.action == null) return;
            rebindOperation?.Dispose();
            rebindOperation = actionReference.action.PerformInteractiveRebinding(bindingIndex)
                .OnComplete(operation => RebindStopped(operation))
                .OnCancel(operation => RebindStopped(operation))
                .Start();
        }

        private void UpdateBindingDisplay()
        {
            if (bindingText == null || actionReference == null || actionReference.action == null) return;
            bindingText.text = actionReference.action.GetBindingDisplayString(bindingIndex);
        }

        private void RebindStopped(InputActionRebindingExtensions.RebindingOperation operation)
        {
            operation.Dispose();
            rebindOperation = null;
            UpdateBindingDisplay();
            stopRebindEvent.Invoke();
        }
    }
}
