// Stand-in for Unity's built-in audio (not the real engine): AudioSource holds its clip, AudioClip its length.
// The game's sound goes through FMOD; nothing is played here.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
    }

    public partial class AudioClip : Object
    {
        internal float clipLength;
        public float length => clipLength;
    }
}
