// Stand-in for UnityEngine's Rect (no engine here): a 2D rectangle given by x, y (its minimum corner), width and height.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// x and y are private and width and height are internal here, whereas Unity's Rect exposes
        /// all four as public properties.
        /// </summary>
        private float x
        {
            get { return m_XMin; }
            set { m_XMin = value; }
        }

        private float y
        {
            get { return m_YMin; }
            set { m_YMin = value; }
        }

        internal float width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        internal float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public bool Equals(Rect other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height);
        }

        public override bool Equals(object other)
        {
            return other is Rect && Equals((Rect)other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
