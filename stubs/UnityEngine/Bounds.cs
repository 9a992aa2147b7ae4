// Stand-in for UnityEngine's Bounds (no engine here): an axis-aligned box given by its center and extents (half the size).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Extents * 2f; }
            set { m_Extents = value * 0.5f; }
        }

        public Vector3 extents
        {
            get { return m_Extents; }
            set { m_Extents = value; }
        }

        public Vector3 min
        {
            get { return m_Center - m_Extents; }
            set { SetMinMax(value, max); }
        }

        public Vector3 max
        {
            get { return m_Center + m_Extents; }
            set { SetMinMax(min, value); }
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        // Grows the box to include the point.
        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        // Grows the box to include the other box.
        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.center - bounds.extents);
            Encapsulate(bounds.center + bounds.extents);
        }

        // Grows the size by amount along each side pair (extents by amount / 2).
        public void Expand(float amount)
        {
            amount *= 0.5f;
            m_Extents += new Vector3(amount, amount, amount);
        }

        public void Expand(Vector3 amount)
        {
            m_Extents += amount * 0.5f;
        }

        // True when the boxes touch or overlap.
        public bool Intersects(Bounds bounds)
        {
            Vector3 aMin = min;
            Vector3 aMax = max;
            Vector3 bMin = bounds.min;
            Vector3 bMax = bounds.max;
            return aMin.x <= bMax.x && aMax.x >= bMin.x
                && aMin.y <= bMax.y && aMax.y >= bMin.y
                && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        // True when the point is inside the box or on its surface.
        public bool Contains(Vector3 point)
        {
            Vector3 aMin = min;
            Vector3 aMax = max;
            return point.x >= aMin.x && point.x <= aMax.x
                && point.y >= aMin.y && point.y <= aMax.y
                && point.z >= aMin.z && point.z <= aMax.z;
        }

        // The point of the box nearest to the given point (the point itself when inside).
        public Vector3 ClosestPoint(Vector3 point)
        {
            return Vector3.Max(min, Vector3.Min(max, point));
        }

        // The squared distance from the point to the box (0 inside).
        public float SqrDistance(Vector3 point)
        {
            return (ClosestPoint(point) - point).sqrMagnitude;
        }

        public bool IntersectRay(Ray ray)
        {
            float distance;
            return IntersectRay(ray, out distance);
        }

        // Slab test; distance is where the ray enters the box (negative when the origin is inside).
        public bool IntersectRay(Ray ray, out float distance)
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

        public static bool operator ==(Bounds lhs, Bounds rhs)
        {
            return lhs.center == rhs.center && lhs.extents == rhs.extents;
        }

        public static bool operator !=(Bounds lhs, Bounds rhs)
        {
            return !(lhs == rhs);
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
