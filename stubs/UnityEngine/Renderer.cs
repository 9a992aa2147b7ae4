// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and SpriteRenderer (no engine here): nothing is drawn; a renderer holds its materials, its bounds (from a local box the prefab gives) and whether a camera sees them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[0];
        // Which slots hold this renderer's own copy (made by reading material/materials), as Unity tracks it.
        private bool[] m_Owned = new bool[0];
        private Bounds m_LocalBounds = new Bounds(Vector3.zero, Vector3.one);

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // The first material. Reading it gives this renderer its own copy of the shared material
        // (named "... (Instance)") the first time, as in Unity; setting it puts that material in the first slot.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    return null;
                }
                OwnSlot(0);
                return m_Materials[0];
            }
            set
            {
                SetSlot0(value);
            }
        }

        // All materials, each made this renderer's own copy as for material.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    OwnSlot(i);
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                SetAll(value);
            }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetSlot0(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { SetAll(value); }
        }

        // Stand-in only: the box of the mesh (or sprite) in the renderer's local space, which the prefab gives;
        // by default a unit cube around the transform.
        internal virtual Bounds EngineLocalBounds
        {
            get { return m_LocalBounds; }
            set { m_LocalBounds = value; }
        }

        // The world axis-aligned box around the local bounds.
        public Bounds bounds
        {
            get
            {
                Bounds local = EngineLocalBounds;
                return Collider.EngineWorldBox(transform, local.center, local.extents);
            }
        }

        // True while the renderer is on, its object active, and its bounds inside the view of an enabled camera whose
        // cullingMask holds the object's layer.
        public bool isVisible
        {
            get
            {
                if (!m_Enabled || m_IsAsset || gameObject == null || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Bounds b = bounds;
                int layerBit = 1 << gameObject.layer;
                foreach (Camera camera in Camera.EngineLiveCameras())
                {
                    if ((camera.cullingMask & layerBit) != 0 && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), b))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private void OwnSlot(int i)
        {
            if (m_Owned[i] || m_Materials[i] == null)
            {
                return;
            }
            Material copy = new Material(m_Materials[i]);
            copy.name = m_Materials[i].name + " (Instance)";
            m_Materials[i] = copy;
            m_Owned[i] = true;
        }

        private void SetSlot0(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
                m_Owned = new bool[1];
            }
            m_Materials[0] = value;
            m_Owned[0] = false;
        }

        private void SetAll(Material[] value)
        {
            m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
            m_Owned = new bool[m_Materials.Length];
        }

        // A copy shares the original's materials until it reads its own, as a prefab's copies do in Unity.
        internal override void EngineAfterClone(Component original, Func<Object, Object> remap)
        {
            m_Owned = new bool[m_Materials.Length];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // A sprite renderer's box is its sprite's (empty without a sprite).
        internal override Bounds EngineLocalBounds
        {
            get { return m_Sprite != null ? m_Sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); }
        }
    }
}
