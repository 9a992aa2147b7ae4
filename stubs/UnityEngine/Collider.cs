// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider and CapsuleCollider (no engine here): each shape is approximated by the world axis-aligned box around it, from the transform's position, rotation and lossy scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        // Every Collider made (Physics drops the destroyed ones when it meets them).
        internal static readonly List<Collider> s_All = new List<Collider>();

        private bool m_Enabled = true;
        private bool m_IsTrigger;

        internal Collider()
        {
            s_All.Add(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The Rigidbody on this object or the nearest parent, as Unity attaches it.
        internal Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // World bounds; empty (zero size at the origin) while the collider is disabled or its object inactive, as in Unity.
        public Bounds bounds
        {
            get
            {
                if (!m_Enabled || !gameObject.activeInHierarchy)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                return EngineWorldBounds();
            }
        }

        // The shape's world axis-aligned box, whatever the enabled state; the shapes override it.
        internal virtual Bounds EngineWorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // World position, rotation and lossy scale of the transform, in one walk up the hierarchy.
        internal static void EngineWorldPose(Transform t, out Vector3 position, out Quaternion rotation, out Vector3 scale)
        {
            Transform parent = t.parent;
            if ((object)parent == null)
            {
                position = t.localPosition;
                rotation = t.localRotation;
                scale = t.localScale;
                return;
            }
            Vector3 parentPosition;
            Quaternion parentRotation;
            Vector3 parentScale;
            EngineWorldPose(parent, out parentPosition, out parentRotation, out parentScale);
            position = parentPosition + parentRotation * Vector3.Scale(parentScale, t.localPosition);
            rotation = parentRotation * t.localRotation;
            scale = Vector3.Scale(parentScale, t.localScale);
        }

        // The world axis-aligned box around a local box (center, half extents) of the transform, scaled and rotated.
        internal static Bounds EngineWorldBox(Transform t, Vector3 localCenter, Vector3 localHalf)
        {
            Vector3 position;
            Quaternion rotation;
            Vector3 scale;
            EngineWorldPose(t, out position, out rotation, out scale);
            Vector3 half = new Vector3(Math.Abs(localHalf.x * scale.x), Math.Abs(localHalf.y * scale.y), Math.Abs(localHalf.z * scale.z));
            return EngineRotatedBox(position + rotation * Vector3.Scale(localCenter, scale), rotation, half);
        }

        // The world axis-aligned box around a box of the given world center and half extents turned by rot.
        internal static Bounds EngineRotatedBox(Vector3 center, Quaternion rot, Vector3 half)
        {
            if (rot.x == 0f && rot.y == 0f && rot.z == 0f)
            {
                return new Bounds(center, half * 2f);
            }
            Vector3 ax = rot * new Vector3(half.x, 0f, 0f);
            Vector3 ay = rot * new Vector3(0f, half.y, 0f);
            Vector3 az = rot * new Vector3(0f, 0f, half.z);
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(center, ext * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Bounds EngineWorldBounds()
        {
            return EngineWorldBox(transform, m_Center, m_Size * 0.5f);
        }
    }

    public class SphereCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Bounds EngineWorldBounds()
        {
            // A sphere scales by the largest axis of the lossy scale, and its box does not change with rotation.
            Vector3 position;
            Quaternion rotation;
            Vector3 scale;
            EngineWorldPose(transform, out position, out rotation, out scale);
            float s = Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 center = position + rotation * Vector3.Scale(m_Center, scale);
            float r = Math.Abs(m_Radius) * s;
            return new Bounds(center, new Vector3(r, r, r) * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        internal override Bounds EngineWorldBounds()
        {
            // The radius scales by the larger of the two cross axes, the height by the capsule's own axis;
            // the capsule is never shorter than its sphere.
            Vector3 position;
            Quaternion rotation;
            Vector3 scale;
            EngineWorldPose(transform, out position, out rotation, out scale);
            int axis = Mathf.Clamp(m_Direction, 0, 2);
            float cross = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (i != axis)
                {
                    cross = Math.Max(cross, Math.Abs(scale[i]));
                }
            }
            float r = Math.Abs(m_Radius) * cross;
            float halfLength = Math.Max(Math.Abs(m_Height * scale[axis]) * 0.5f, r);
            Vector3 half = new Vector3(r, r, r);
            half[axis] = halfLength;
            return EngineRotatedBox(position + rotation * Vector3.Scale(m_Center, scale), rotation, half);
        }
    }
}
