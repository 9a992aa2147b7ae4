// Stand-in for UnityEngine's Vector2 (no engine here): a 2D vector with Unity's documented semantics.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds two floats; equality compares components exactly, and ToString prints each to one
    /// decimal via Vector3.FormatComponent.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public bool Equals(Vector2 other)
        {
            return x.Equals(other.x) && y.Equals(other.y);
        }

        public override bool Equals(object other)
        {
            return other is Vector2 && Equals((Vector2)other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return ToString("F1");
        }

        private string ToString(string format)
        {
            return "(" + Vector3.FormatComponent(x, format) + ", " + Vector3.FormatComponent(y, format) + ")";
        }
    }
}
