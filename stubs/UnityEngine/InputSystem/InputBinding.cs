// Stand-in for Unity's Input System (not the real package): InputBinding.
namespace UnityEngine.InputSystem
{
    /// <summary>A control path of an action, with the override a rebind put over it.</summary>
    public struct InputBinding
    {
        public string path { get; set; }

        public string overridePath { get; set; }

        public string effectivePath => string.IsNullOrEmpty(overridePath) ? path : overridePath;

        /// <summary>The last part of the effective path, capitalised: "&lt;Keyboard&gt;/space" gives "Space".</summary>
        public string ToDisplayString()
        {
            string p = effectivePath;
            if (string.IsNullOrEmpty(p)) return string.Empty;
            string control = p.Substring(p.LastIndexOf('/') + 1);
            if (control.Length == 0) return string.Empty;
            return char.ToUpperInvariant(control[0]) + control.Substring(1);
        }
    }
}
