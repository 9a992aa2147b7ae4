// Stand-in for UnityEngine's Plane (no engine here): a plane given by its unit normal and its signed distance from the origin (dot(normal, p) + distance = 0 on the plane).
using System;

namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 m_Normal;
        private float m_Distance;

        internal Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        internal Vector3 normal
        {
            get { return m_Normal; }
            set { m_Normal = value; }
        }

        // Signed: positive on the side the normal points to.
        internal float GetDistanceToPoint(Vector3 point)
        {
            return Vector3.Dot(m_Normal, point) + m_Distance;
        }

        // Where the ray meets the plane: true with enter the distance along the ray when it meets it in front of the origin;
        // false with enter 0 when parallel, or with enter the (negative) distance when the plane is behind.
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(vdot, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }

        public override string ToString()
        {
            return "(normal:" + m_Normal + ", distance:" + Vector3.FormatComponent(m_Distance, "F1") + ")";
        }
    }
}
