// Stand-in for UnityEngine's Light (no engine here): holds its intensity and spot angle so that a run can print them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        private float m_Intensity = 1f;
        private float m_SpotAngle = 30f;

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }

        public float spotAngle
        {
            get { return m_SpotAngle; }
            set { m_SpotAngle = value; }
        }
    }
}
