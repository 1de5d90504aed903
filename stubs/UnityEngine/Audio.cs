// Stand-in for Unity 4's AudioClip and AudioSource: nothing is heard; a source plays for its clip's length in scaled time.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public float length { get; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        bool playing, paused;
        float endTime, remaining;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying
        {
            get
            {
                if (playing && !m_Loop && Time.time >= endTime) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (m_Clip == null || !enabled || !gameObject.activeInHierarchy) return;
            endTime = Time.time + (paused ? remaining : m_Clip.length);
            playing = true;
            paused = false;
        }

        // As in Unity 4, Play() after Pause() resumes where the clip was paused.
        public void Pause()
        {
            if (!isPlaying) return;
            remaining = endTime - Time.time;
            playing = false;
            paused = true;
        }

        public void Stop() { playing = paused = false; }

        void OnEnable() { Play(); }
        void OnDisable() { playing = paused = false; }
    }
}
