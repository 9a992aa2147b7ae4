// Stand-in for NGUI's example script LookAtTarget (not available here): after each frame's updates, turns its transform towards target.
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public Transform target;

    /// <summary>Each frame the rotation goes speed * deltaTime of the way to facing target.</summary>
    const float speed = 8f;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 dir = target.position - transform.position;
        if (dir.sqrMagnitude > 0.000001f)
        {
            Quaternion look = Quaternion.LookRotation(dir);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Mathf.Clamp01(speed * Time.deltaTime));
        }
    }
}
