// Stand-in for the Unity engine: AudioSource. There is no audio device: a clip "plays" for its length on
// simulated time (placeholder clips are silent).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_StartTime;      // Time.unscaledTime when the current play started
        bool m_Playing;

        AudioSource() { }

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                if (loop) return true;
                if (Time.unscaledTime - m_StartTime >= clip.length) { m_Playing = false; return false; }
                return true;
            }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
