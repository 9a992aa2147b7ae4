// Stand-in for UnityEngine's Quaternion (no engine here): a unit quaternion rotation with Unity's documented semantics (left-handed, Euler in Z-X-Y order, angles in degrees).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        private const float kEpsilon = 1E-06f;

        internal float x;
        internal float y;
        internal float z;
        /// <summary>
        /// w is private here, and x, y and z are internal, whereas Unity exposes all four as public
        /// fields.
        /// </summary>
        private float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Euler angles in degrees, each in [0, 360): z applied first, then x, then y.
        public Vector3 eulerAngles
        {
            get { return ToEuler(this); }
            set { this = Euler(value); }
        }

        /// <summary>
        /// Normalize is private here, whereas Unity offers Quaternion.Normalize publicly.
        /// </summary>
        private static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        private static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AxisRotation(0, y) * AxisRotation(1, x) * AxisRotation(2, z);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f)
            {
                return identity;
            }
            double half = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        // The rotation whose local +Z looks along forward and whose +Y is as close to upwards as possible.
        internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude == 0f)
            {
                Debug.Log("Look rotation viewing vector is zero");
                return identity;
            }
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1E-12f)
            {
                return FromToRotation(Vector3.forward, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        /// <summary>
        /// FromToRotation, Inverse and the two-argument LookRotation are internal here, whereas
        /// Unity makes all three public.
        /// </summary>
        internal static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 f = fromDirection.normalized;
            Vector3 t = toDirection.normalized;
            if (f.sqrMagnitude == 0f || t.sqrMagnitude == 0f)
            {
                return identity;
            }
            float d = Vector3.Dot(f, t);
            if (d < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, f);
                if (axis.sqrMagnitude < 1E-06f)
                {
                    axis = Vector3.Cross(Vector3.up, f);
                }
                return AngleAxis(180f, axis);
            }
            Vector3 c = Vector3.Cross(f, t);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        internal static Quaternion Inverse(Quaternion rotation)
        {
            float n = Dot(rotation, rotation);
            if (n < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
        }

        // t is clamped to [0, 1].
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            a = Normalize(a);
            b = Normalize(b);
            double dot = Dot(a, b);
            if (dot < 0.0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double wa;
            double wb;
            if (dot > 0.9995)
            {
                wa = 1.0 - t;
                wb = t;
            }
            else
            {
                double theta = Math.Acos(dot);
                double sinTheta = Math.Sin(theta);
                wa = Math.Sin((1.0 - t) * theta) / sinTheta;
                wb = Math.Sin(t * theta) / sinTheta;
            }
            return Normalize(new Quaternion(
                (float)(a.x * wa + b.x * wb),
                (float)(a.y * wa + b.y * wb),
                (float)(a.z * wa + b.z * wb),
                (float)(a.w * wa + b.w * wb)));
        }

        // lhs * rhs: rotating by rhs first, then by lhs.
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x2 = rotation.x * 2f;
            float y2 = rotation.y * 2f;
            float z2 = rotation.z * 2f;
            float xx = rotation.x * x2;
            float yy = rotation.y * y2;
            float zz = rotation.z * z2;
            float xy = rotation.x * y2;
            float xz = rotation.x * z2;
            float yz = rotation.y * z2;
            float wx = rotation.w * x2;
            float wy = rotation.w * y2;
            float wz = rotation.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        // Unity's == is true when the rotations are (nearly) the same.
        public static bool operator ==(Quaternion lhs, Quaternion rhs)
        {
            return Dot(lhs, rhs) > 1f - kEpsilon;
        }

        public static bool operator !=(Quaternion lhs, Quaternion rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(Quaternion other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion && Equals((Quaternion)other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return ToString("F1");
        }

        private string ToString(string format)
        {
            return "(" + Vector3.FormatComponent(x, format) + ", " + Vector3.FormatComponent(y, format) + ", " + Vector3.FormatComponent(z, format) + ", " + Vector3.FormatComponent(w, format) + ")";
        }

        // A rotation of the given degrees about the Y (0), X (1) or Z (2) axis.
        private static Quaternion AxisRotation(int axis, float degrees)
        {
            double half = degrees * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            float c = (float)Math.Cos(half);
            switch (axis)
            {
                case 0: return new Quaternion(0f, s, 0f, c);
                case 1: return new Quaternion(s, 0f, 0f, c);
                default: return new Quaternion(0f, 0f, s, c);
            }
        }

        // The rotation whose local axes are the given orthonormal right, up and forward vectors.
        private static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }

        // Euler angles (Z-X-Y order) of a rotation, each wrapped into [0, 360).
        private static Vector3 ToEuler(Quaternion q)
        {
            q = Normalize(q);
            double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
            double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
            double m02 = 2.0 * (qx * qz + qw * qy);
            double m10 = 2.0 * (qx * qy + qw * qz);
            double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
            double m12 = 2.0 * (qy * qz - qw * qx);
            double m20 = 2.0 * (qx * qz - qw * qy);
            double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);
            double sinX = Math.Max(-1.0, Math.Min(1.0, -m12));
            double ex = Math.Asin(sinX);
            double ey;
            double ez;
            if (Math.Abs(sinX) < 0.999999)
            {
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            }
            else
            {
                // Looking straight up or down: z and y turn about the same axis, so put it all in y.
                ey = Math.Atan2(-m20, m00);
                ez = 0.0;
            }
            const double toDeg = 180.0 / Math.PI;
            return new Vector3(WrapDegrees(ex * toDeg), WrapDegrees(ey * toDeg), WrapDegrees(ez * toDeg));
        }

        private static float WrapDegrees(double degrees)
        {
            float a = (float)(degrees % 360.0);
            if (a < 0f)
            {
                a += 360f;
            }
            if (a >= 360f)
            {
                a -= 360f;
            }
            return a == 0f ? 0f : a;
        }
    }
}
