// Stand-in for Standard Assets' FollowTarget (not available here): after each frame's updates, keeps its transform at the target's position plus offset.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;

        public Vector3 offset = new Vector3(0f, 7.5f, 0f);

        void LateUpdate()
        {
            if (target != null)
            {
                transform.position = target.position + offset;
            }
        }
    }
}
