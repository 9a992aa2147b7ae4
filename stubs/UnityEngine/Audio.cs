// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (no engine here): no sound; a source holds its clip, volume and play state, and plays for the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        // Length in seconds.
        internal float length
        {
            get { return m_Length; }
        }

        // Unity's way to make a clip from code (here for the host's prefabs): lengthSamples / frequency seconds long.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        private bool m_PlayOnAwake = true;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // Plays when the source is switched on (the object activated or the component enabled), as in Unity.
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused; }
        }

        // Plays the clip from its start; without a clip nothing plays, as in Unity.
        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled)
            {
                return;
            }
            m_Playing = true;
            m_Paused = false;
            m_Time = 0f;
        }

        // The start time is on the audio clock, which the stand-in does not keep: it plays at once.
        public void PlayScheduled(double time)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        // Plays on in real time (sound is not slowed by timeScale); a clip that does not loop ends after its length.
        internal override void EngineUpdate()
        {
            if (!m_Playing || m_Paused)
            {
                return;
            }
            m_Time += Time.unscaledDeltaTime;
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (m_Time >= length)
            {
                if (m_Loop && length > 0f)
                {
                    m_Time %= length;
                }
                else
                {
                    Stop();
                }
            }
        }

        internal override void SendOnEnable()
        {
            base.SendOnEnable();
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        internal override void SendOnDisable()
        {
            base.SendOnDisable();
            Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        // The master volume of all sound.
        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = value; }
        }
    }
}
