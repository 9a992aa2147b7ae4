// Stand-in for UnityEngine's Camera (no engine here): nothing is rendered; a camera's transform and lens (perspective or orthographic, on a 1280x720 screen) turn points between world, viewport and screen space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal const int ScreenWidth = 1280;
        internal const int ScreenHeight = 720;

        // Every Camera made, in creation order (destroyed ones are dropped when met).
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        private float m_FieldOfView = 60f;
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;
        private int m_CullingMask = -1;

        public Camera()
        {
            s_Cameras.Add(this);
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in EngineLiveCameras())
                {
                    if (camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // The enabled cameras on active scene objects.
        internal static List<Camera> EngineLiveCameras()
        {
            List<Camera> live = new List<Camera>();
            for (int i = s_Cameras.Count - 1; i >= 0; i--)
            {
                if (s_Cameras[i].m_Destroyed)
                {
                    s_Cameras.RemoveAt(i);
                }
            }
            foreach (Camera camera in s_Cameras)
            {
                if (!camera.m_IsAsset && camera.isActiveAndEnabled)
                {
                    live.Add(camera);
                }
            }
            return live;
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        internal float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        internal float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        // The layers the camera sees (all by default); Renderer.isVisible honours it.
        internal int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public int pixelWidth
        {
            get { return ScreenWidth; }
        }

        public int pixelHeight
        {
            get { return ScreenHeight; }
        }

        private float aspect
        {
            get { return (float)ScreenWidth / ScreenHeight; }
        }

        // Half the view's width and height at distance 1 (perspective) or in world units (orthographic).
        internal Vector2 EngineHalfView()
        {
            if (m_Orthographic)
            {
                return new Vector2(m_OrthographicSize * aspect, m_OrthographicSize);
            }
            float tanY = (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(tanY * aspect, tanY);
        }

        // Viewport x, y in 0..1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = EngineHalfView();
            if (m_Orthographic)
            {
                return new Vector3(0.5f + local.x / half.x * 0.5f, 0.5f + local.y / half.y * 0.5f, local.z);
            }
            return new Vector3(0.5f + local.x / (local.z * half.x) * 0.5f, 0.5f + local.y / (local.z * half.y) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * ScreenWidth, v.y * ScreenHeight, v.z);
        }

        // The world point at viewport x, y and distance z in front of the camera.
        private Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = EngineHalfView();
            float sx = (position.x - 0.5f) * 2f * half.x;
            float sy = (position.y - 0.5f) * 2f * half.y;
            Vector3 local = m_Orthographic
                ? new Vector3(sx, sy, position.z)
                : new Vector3(sx * position.z, sy * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / ScreenWidth, position.y / ScreenHeight, position.z));
        }

        // The ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 half = EngineHalfView();
            float sx = (position.x / ScreenWidth - 0.5f) * 2f * half.x;
            float sy = (position.y / ScreenHeight - 0.5f) * 2f * half.y;
            Quaternion rot = transform.rotation;
            if (m_Orthographic)
            {
                return new Ray(transform.position + rot * new Vector3(sx, sy, m_NearClipPlane), rot * Vector3.forward);
            }
            Vector3 through = new Vector3(sx, sy, 1f);
            return new Ray(transform.position + rot * (through * m_NearClipPlane), rot * through);
        }
    }
}
