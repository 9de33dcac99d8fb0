// Stand-in for Unity's render pipeline core (UnityEngine.Rendering, not the real package): Volume, its profile,
// volume overrides and their parameters, which only hold values; no post-processing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public VolumeProfile profile { get; set; }
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>Finds the profile's override of type T.</summary>
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
                if (c is T t) { component = t; return true; }
            component = null;
            return false;
        }
    }

    public class VolumeComponent : ScriptableObject { }

    public class VolumeParameter<T>
    {
        T held;
        protected VolumeParameter() { } // for the engine's cloning
        public VolumeParameter(T value) { held = value; }
        public virtual T value { get => held; set => held = value; }
    }

    public class ColorParameter : VolumeParameter<Color>
    {
        ColorParameter() { }
        public ColorParameter(Color value) : base(value) { }
    }

    public class Vector2Parameter : VolumeParameter<Vector2>
    {
        Vector2Parameter() { }
        public Vector2Parameter(Vector2 value) : base(value) { }
    }

    /// <summary>A float kept within [min, max].</summary>
    public class ClampedFloatParameter : VolumeParameter<float>
    {
        readonly float min, max;
        ClampedFloatParameter() { }
        public ClampedFloatParameter(float value, float min, float max) : base(value) { this.min = min; this.max = max; }
        public override float value { get => base.value; set => base.value = value < min ? min : value > max ? max : value; }
    }

    /// <summary>Named by a `using static` in the game; none of its members are used.</summary>
    public static class DebugUI { }
}
