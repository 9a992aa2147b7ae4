// Stand-in for UnityEngine's legacy Animation component (no engine here): holds whether its default clip was started, so that a run can print it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private bool m_Playing;

        // Starts the default clip; the stand-in has no clip data, so it stays playing until the component is switched off.
        public bool Play()
        {
            m_Playing = true;
            return true;
        }

        public bool isPlaying
        {
            get { return m_Playing && isActiveAndEnabled; }
        }

        internal override void SendOnDisable()
        {
            base.SendOnDisable();
            m_Playing = false;
        }
    }
}
