// Stand-in for Unity's Animator (not the real engine): it records the state each Play asks for and the float
// parameters; no animation runs and no animation event is fired (a test calls the game's event method itself).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();

        public float speed { get; set; } = 1f;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
            => states[layer < 0 ? 0 : layer] = new AnimatorStateInfo(stateName);

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        /// <summary>The state last played on the layer.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => states.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : default;
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string name) { stateName = name; }

        public bool IsName(string name) => stateName != null && stateName == name;
    }
}
