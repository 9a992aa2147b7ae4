// Stand-in for UnityEngine's ParticleSystem (Unity 5.x API; no engine here): no particles; a system holds its settings, and Play and Stop change nothing that can be seen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;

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

        // As the prefab sets it (there is nothing to play here).
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        // Plays this system and the systems below it, from the start (no particles here).
        public void Play()
        {
        }

        // Stops this system and the systems below it.
        public void Stop()
        {
        }
    }
}
