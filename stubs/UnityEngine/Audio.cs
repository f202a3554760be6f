// Stand-in for Unity's audio source: it keeps its settings and records that it plays; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying { get; private set; }

        /// <summary>How many times Play was called, for the host and tests to read.</summary>
        public int PlayCount { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            PlayCount++;
        }
    }
}
