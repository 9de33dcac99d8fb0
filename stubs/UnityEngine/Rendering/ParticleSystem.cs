// Stand-in for Unity's ParticleSystem (not the real engine): it holds its playing state and the module values
// the game sets (main: duration, start colour; shape: radius, scale); no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        float duration = 5f;
        MinMaxGradient startColor = new Color(1f, 1f, 1f, 1f);
        float shapeRadius = 1f;
        Vector3 shapeScale = new Vector3(1f, 1f, 1f);

        public void Play() => playing = true;
        public void Stop() => playing = false;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        /// <summary>A view of the system's main values; setting through it changes the system, as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) { system = s; }

            public float duration { get => system.duration; set => system.duration = value; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        /// <summary>A view of the system's emission shape.</summary>
        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem s) { system = s; }

            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
            public Vector3 scale { get => system.shapeScale; set => system.shapeScale = value; }
        }

        /// <summary>A start colour; the stand-in holds a single colour.</summary>
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient { color = c };
        }
    }
}
