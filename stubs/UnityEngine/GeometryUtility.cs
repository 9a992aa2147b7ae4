// Stand-in for UnityEngine's GeometryUtility (no engine here): the camera's view volume as six planes (from the stand-in Camera's lens) and the box-against-planes test.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GeometryUtility
    {
        // Left, right, bottom, top, near, far, as in Unity; the normals point into the view.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 pos = camera.transform.position;
            Quaternion rot = camera.transform.rotation;
            Vector2 half = camera.EngineHalfView();
            Plane[] planes = new Plane[6];
            if (camera.orthographic)
            {
                planes[0] = new Plane(rot * Vector3.right, pos + rot * new Vector3(-half.x, 0f, 0f));
                planes[1] = new Plane(rot * Vector3.left, pos + rot * new Vector3(half.x, 0f, 0f));
                planes[2] = new Plane(rot * Vector3.up, pos + rot * new Vector3(0f, -half.y, 0f));
                planes[3] = new Plane(rot * Vector3.down, pos + rot * new Vector3(0f, half.y, 0f));
            }
            else
            {
                planes[0] = new Plane(rot * new Vector3(1f, 0f, half.x), pos);
                planes[1] = new Plane(rot * new Vector3(-1f, 0f, half.x), pos);
                planes[2] = new Plane(rot * new Vector3(0f, 1f, half.y), pos);
                planes[3] = new Plane(rot * new Vector3(0f, -1f, half.y), pos);
            }
            Vector3 forward = rot * Vector3.forward;
            planes[4] = new Plane(forward, pos + forward * camera.nearClipPlane);
            planes[5] = new Plane(-forward, pos + forward * camera.farClipPlane);
            return planes;
        }

        // False when the box lies wholly behind one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 center = bounds.center;
            Vector3 extents = bounds.extents;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                Vector3 farthest = new Vector3(
                    center.x + (n.x >= 0f ? extents.x : -extents.x),
                    center.y + (n.y >= 0f ? extents.y : -extents.y),
                    center.z + (n.z >= 0f ? extents.z : -extents.z));
                if (plane.GetDistanceToPoint(farthest) < 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
