// Stand-in for UnityEngine's RaycastHit (no engine here): where a Physics ray query met a collider's bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        private Vector3 m_Point;
        private float m_Distance;
        private Collider m_Collider;

        internal RaycastHit(Vector3 point, float distance, Collider collider)
        {
            m_Point = point;
            m_Distance = distance;
            m_Collider = collider;
        }

        public Vector3 point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        internal float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        // The hit body's transform when there is a Rigidbody, otherwise the hit collider's.
        public Transform transform
        {
            get
            {
                if (m_Collider == null)
                {
                    return null;
                }
                Rigidbody body = m_Collider.attachedRigidbody;
                return body != null ? body.transform : m_Collider.transform;
            }
        }
    }
}
