// Stand-in for the Unity engine (no engine runs here): audio (AudioClip, AudioSource, AudioRolloffMode). No sound is made:
// a source only keeps its settings and whether it is playing, on game time.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Frequency;

        /// <summary>A blank clip: no samples, length 0.</summary>
        public AudioClip() { }

        /// <summary>A clip of lengthSamples samples per channel at frequency Hz (its samples stay silent).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
        }

        /// <summary>The length in seconds.</summary>
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private float m_PanStereo;
        [SerializeField] private float m_MaxDistance = 500f;
        [SerializeField] private AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
        [SerializeField] private float m_SpatialBlend;

        private bool playing;
        private float startTime;
        private float delay;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public float panStereo { get => m_PanStereo; set => m_PanStereo = Mathf.Clamp(value, -1f, 1f); }
        public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = value; }
        public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }

        /// <summary>
        /// True from Play or PlayDelayed until Stop, or, when not looping, until the delay and the clip's length of game
        /// time have passed. A source without a clip does not play.
        /// </summary>
        public bool isPlaying =>
            playing && (m_Loop || Time.time - startTime <= delay + (m_Clip != null ? m_Clip.length : 0f));

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null) return;
            playing = true;
            startTime = Time.time;
            this.delay = delay;
        }

        public void Stop() => playing = false;
    }
}
