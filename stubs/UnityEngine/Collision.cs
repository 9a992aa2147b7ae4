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

        // The collider that was hit.
        public Collider collider
        {
            get { return m_Collider; }
        }

        // The Rigidbody of the collider that was hit, or null.
        public Rigidbody rigidbody
        {
            get { return m_Rigidbody; }
        }

        // As in Unity 5: the hit body's object when there is one, otherwise the hit collider's.
        public GameObject gameObject
        {
            get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; }
        }

        public Transform transform
        {
            get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; }
        }
    }
}
