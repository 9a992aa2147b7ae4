// Stand-in for UnityEngine's Plane (no engine here): a plane given by its unit normal and its signed distance from the origin (dot(normal, p) + distance = 0 on the plane).
using System;

namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 m_Normal;
        private float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        public Plane(Vector3 inNormal, float d)
        {
            m_Normal = inNormal.normalized;
            m_Distance = d;
        }

        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            m_Normal = Vector3.Cross(b - a, c - a).normalized;
            m_Distance = -Vector3.Dot(m_Normal, a);
        }

        public Vector3 normal
        {
            get { return m_Normal; }
            set { m_Normal = value; }
        }

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        // Signed: positive on the side the normal points to.
        public float GetDistanceToPoint(Vector3 point)
        {
            return Vector3.Dot(m_Normal, point) + m_Distance;
        }

        // True when the point is on the side the normal points to.
        public bool GetSide(Vector3 point)
        {
            return Vector3.Dot(m_Normal, point) + m_Distance > 0f;
        }

        public bool SameSide(Vector3 inPt0, Vector3 inPt1)
        {
            float d0 = GetDistanceToPoint(inPt0);
            float d1 = GetDistanceToPoint(inPt1);
            return (d0 > 0f && d1 > 0f) || (d0 <= 0f && d1 <= 0f);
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

        public Vector3 ClosestPointOnPlane(Vector3 point)
        {
            return point - m_Normal * GetDistanceToPoint(point);
        }

        public override string ToString()
        {
            return "(normal:" + m_Normal + ", distance:" + Vector3.FormatComponent(m_Distance, "F1") + ")";
        }
    }
}
