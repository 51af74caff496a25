// Stand-in for Unity's AudioSource and AudioClip: playback state and timing without sound output;
// starting a clip is logged as "[Audio] play <clip name>".
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        /// Length in seconds.
        public float length { get; private set; }

        /// How an asset loader makes a clip (e.g. from a WAV header); no sample data is kept.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool Loop;
        [System.NonSerialized] float m_StartTime = float.NegativeInfinity;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool loop { get => Loop; set => Loop = value; }

        /// True from Play until Stop, or until the clip has run its length when not looping.
        public bool isPlaying => m_audioClip != null && !float.IsNegativeInfinity(m_StartTime)
            && (Loop || Time.time - m_StartTime < m_audioClip.length);

        /// A source with playOnAwake starts its clip each time it becomes enabled, as in Unity.
        void OnEnable()
        {
            if (m_PlayOnAwake) Play();
        }

        void OnDisable()
        {
            Stop();
        }

        /// Starts the clip from the beginning; without a clip nothing plays.
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_audioClip == null) return;
            m_StartTime = Time.time;
            Debug.Log("[Audio] play " + m_audioClip.name);
        }

        public void Stop()
        {
            m_StartTime = float.NegativeInfinity;
        }

        /// As Unity does: a temporary "One shot audio" object plays the clip and is destroyed when it
        /// ends. Like Unity's own code, this throws NullReferenceException for a null clip (clip.length).
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}
