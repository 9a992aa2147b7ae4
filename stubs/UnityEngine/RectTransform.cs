// Stand-in for UnityEngine.RectTransform (no engine here): a Transform that also holds its UI rectangle's size and pivot.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }
    }
}
