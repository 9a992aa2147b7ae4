// Stand-in for UnityEngine.Transform (no engine here): local position/rotation/scale, parent and children, world values derived through the parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal enum Space
    {
        /// <summary>
        /// Only Self is defined here. Unity's Space also has World (0), so the world branch of
        /// Rotate cannot be chosen by callers.
        /// </summary>
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
        }

        // ---- Hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)m_Parent)
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
            {
                if ((object)t == (object)this)
                {
                    Debug.LogError("Cannot make a GameObject a child of itself or of one of its children.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            GameObject go = m_GameObject;
            bool wasDontDestroy = (object)go != null && root.m_GameObject.m_DontDestroyOnLoad;

            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
            }
            else if ((object)go != null)
            {
                // A new root stays in the scene its old root was in.
                go.m_DontDestroyOnLoad = wasDontDestroy;
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if ((object)parent == null)
                {
                    m_LocalScale = worldScale;
                }
                else
                {
                    Vector3 parentScale = parent.lossyScale;
                    m_LocalScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y), SafeDivide(worldScale.z, parentScale.z));
                }
            }
            if ((object)go != null)
            {
                go.UpdateActiveInHierarchy();
            }
        }

        private static float SafeDivide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public Transform Find(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            return FindPath(this, name.Split('/'), 0);
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        private static Transform FindPath(Transform from, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return from;
            }
            string part = parts[index];
            if (part.Length == 0)
            {
                return FindPath(from, parts, index + 1);
            }
            if (part == "..")
            {
                return (object)from.m_Parent == null ? null : FindPath(from.m_Parent, parts, index + 1);
            }
            List<Transform> children = from.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                Transform child = children[i];
                if (!child.m_Destroyed && child.m_GameObject.name == part)
                {
                    Transform found = FindPath(child, parts, index + 1);
                    if ((object)found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            // It enumerates a snapshot of the children. Unity's enumerator reads the live child
            // list on each step, so children added or removed during a loop are seen there but not
            // here.
            return m_Children.ToArray().GetEnumerator();
        }

        // ---- Local values ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        // ---- World values ----

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        private Vector3 lossyScale
        {
            // lossyScale is private here, whereas Unity exposes it as a public read-only property.
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        // ---- Conversions ----

        internal Vector3 TransformPoint(Vector3 position)
        {
            // TransformPoint and InverseTransformPoint are internal here, whereas Unity makes both
            // public.
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(SafeDivide(p.x, m_LocalScale.x), SafeDivide(p.y, m_LocalScale.y), SafeDivide(p.z, m_LocalScale.z));
        }

        // ---- Movement ----

        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles, Space.Self);
        }

        private void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude < 1e-10f)
            {
                return;
            }
            rotation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }
}
