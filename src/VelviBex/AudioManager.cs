using UnityEngine;

namespace VelviBex
{
    /// <summary>
    /// 背景音乐: one looping AudioSource on an object that survives scene loads.
    /// </summary>
    public static class AudioManager
    {
        static AudioSource m_Music;

        static AudioSource music
        {
            get
            {
                if (!m_Music)
                {
                    GameObject go = new GameObject("AudioManager");
                    Object.DontDestroyOnLoad(go);
                    m_Music = go.AddComponent<AudioSource>();
                }
                return m_Music;
            }
        }

        /// <summary>
        /// Plays Resources audio/NAME, looping; the same clip already playing is left playing.
        /// </summary>
        public static void PlayBackground(string name)
        {
            AudioClip clip = Resources.Load<AudioClip>("audio/" + name);
            if (music.clip == clip && music.isPlaying)
            {
                return;
            }
            music.clip = clip;
            music.loop = true;
            music.Play();
        }

        /// <summary>
        /// True pauses the music, as around a video ad; false resumes it.
        /// </summary>
        public static bool pauseMusic
        {
            set
            {
                if (value)
                    music.Pause();
                else
                    music.UnPause();
            }
        }
    }
}
