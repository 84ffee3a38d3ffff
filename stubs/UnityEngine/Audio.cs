// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    // Nothing is heard: the source records what plays, and the host may watch Played.
    public class AudioSource : Behaviour
    {
        public static event Action<AudioSource, AudioClip> Played;

        [NonSerialized] bool m_Playing;

        public AudioClip clip { get; set; }

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = true;
            if (Played != null) Played(this, clip);
        }

        public void Stop() { m_Playing = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (Played != null) Played(this, clip);
        }

        internal static void ClearListeners() { Played = null; }
    }
}
