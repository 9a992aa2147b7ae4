// Stand-in for UnityEngine's Bounds (no engine here): an axis-aligned box given by its center and extents (half the size).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        /// <summary>
        /// This constructor is internal in this stub, unlike Unity, where Bounds(center, size) is
        /// public, so outside code cannot build a Bounds from it.
        /// </summary>
        internal Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        /// <summary>
        /// center, extents, min and max are internal here, while Unity exposes them as public
        /// properties; ClosestPoint, SqrDistance and IntersectRay are likewise public in Unity but
        /// private or internal in this stub.
        /// </summary>
        internal Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Extents * 2f; }
            set { m_Extents = value * 0.5f; }
        }

        internal Vector3 extents
        {
            get { return m_Extents; }
            set { m_Extents = value; }
        }

        internal Vector3 min
        {
            get { return m_Center - m_Extents; }
            set { SetMinMax(value, max); }
        }

        internal Vector3 max
        {
            get { return m_Center + m_Extents; }
            set { SetMinMax(min, value); }
        }

        internal void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        // The point of the box nearest to the given point (the point itself when inside).
        private Vector3 ClosestPoint(Vector3 point)
        {
            return Vector3.Max(min, Vector3.Min(max, point));
        }

        // The squared distance from the point to the box (0 inside).
        internal float SqrDistance(Vector3 point)
        {
            return (ClosestPoint(point) - point).sqrMagnitude;
        }

        // Slab test; distance is where the ray enters the box (negative when the origin is inside).
        internal bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            Vector3 aMin = min;
            Vector3 aMax = max;
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-12f)
                {
                    if (o[i] < aMin[i] || o[i] > aMax[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (aMin[i] - o[i]) / d[i];
                float t2 = (aMax[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                tNear = Math.Max(tNear, t1);
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar || tFar < 0f)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tNear;
            return true;
        }

        public bool Equals(Bounds other)
        {
            return m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents);
        }

        public override bool Equals(object other)
        {
            return other is Bounds && Equals((Bounds)other);
        }

        public override int GetHashCode()
        {
            return m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return "Center: " + m_Center + ", Extents: " + m_Extents;
        }
    }
}
