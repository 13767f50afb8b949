// Stand-in for the Unity engine: AudioSource. There is no audio device: a clip "plays" for its length on
// simulated time (placeholder clips are silent).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_StartTime;      // Time.unscaledTime when the current play (re)started, minus the position
        float m_PausedAt = -1f; // position when paused
        bool m_Playing;

        AudioSource() { }

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_PausedAt >= 0f || clip == null) return false;
                if (loop) return true;
                if (Time.unscaledTime - m_StartTime >= clip.length) { m_Playing = false; return false; }
                return true;
            }
        }

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get
            {
                if (clip == null || !m_Playing) return 0f;
                float t = m_PausedAt >= 0f ? m_PausedAt : Time.unscaledTime - m_StartTime;
                if (loop && clip.length > 0f) t %= clip.length;
                return Mathf.Min(t, clip.length);
            }
            set
            {
                if (m_PausedAt >= 0f) m_PausedAt = value;
                else m_StartTime = Time.unscaledTime - value;
            }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            m_Playing = true;
            m_PausedAt = -1f;
            m_StartTime = Time.unscaledTime;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            m_StartTime += delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_PausedAt = -1f;
        }

        public void Pause()
        {
            if (m_Playing && m_PausedAt < 0f) m_PausedAt = Time.unscaledTime - m_StartTime;
        }

        public void UnPause()
        {
            if (m_Playing && m_PausedAt >= 0f)
            {
                m_StartTime = Time.unscaledTime - m_PausedAt;
                m_PausedAt = -1f;
            }
        }

        /// <summary>Fire and forget: the sound is not tracked by isPlaying, as in Unity.</summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
