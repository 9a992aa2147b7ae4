// Stand-in for UnityEngine's Collision (no engine here): what OnCollisionEnter/Stay/Exit is told about the other collider of a touching pair.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly Rigidbody m_Rigidbody;

        internal Collision(Collider other, Rigidbody otherBody)
        {
            m_Collider = other;
            m_Rigidbody = otherBody;
        }

        public Transform transform
        {
            get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; }
        }
    }
}
