// Stand-in for UnityEngine's ParticleSystem (Unity 5.x API; no engine here): no particles; a system holds whether it plays, which lasts its duration after Play unless it loops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private bool m_Playing;
        private float m_StartTime;

        // Length of one cycle in seconds. Read-only in Unity; the setter is stand-in only (the prefab's value).
        public float duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // Plays when the object becomes active, as in Unity.
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.time - m_StartTime < m_Duration); }
        }

        // Plays this system and the systems below it, from the start.
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.StartPlaying();
            }
        }

        // Stops this system and the systems below it.
        public void Stop()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.m_Playing = false;
            }
        }

        private void StartPlaying()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        internal override void SendOnEnable()
        {
            base.SendOnEnable();
            if (m_PlayOnAwake)
            {
                StartPlaying();
            }
        }

        internal override void SendOnDisable()
        {
            base.SendOnDisable();
            m_Playing = false;
        }
    }
}
