/*
 * Pulls this object's parent toward a player once the player enters its trigger, shrinking it on
 * the way, then destroys it shortly after. OnTriggerEnter records the player's position once. It
 * disables the sphere collider so the pickup fires only once, sets the flag that Update checks and
 * starts the timed destroy.
 */
using UnityEngine;
using System.Collections;

public class AutoAdsorb : MonoBehaviour
{
    public Vector3 Destination;
    public float Speed = 1f;
    private bool touch = false;
    public float acceleration = 0.8f;

    private GameObject Target;
    public float Radius = 1.2f;
    private Transform parentTransform;
    private float MaxScale = 1f;
    private float MinScale = 0.3f;
    public float destroyTime = 0.15f;
    public SphereCollider sphereCollider;
    // Use this for initialization
    void Awake()
    {
        parentTransform = transform.parent;
        sphereCollider = GetComponent<SphereCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (touch)
        {
            float dis = Vector3.Distance(Destination, parentTransform.position);
            Vector3 direction = Destination - parentTransform.position;

            Vector3 direction_normalized = direction.normalized;
            // Speed grows by acceleration each frame rather than each second, so the pull speeds
            // up faster at higher frame rates.
            Speed = Speed + acceleration;
            parentTransform.position += direction_normalized * Speed * Time.deltaTime;

            // Scale is the remaining distance over Radius, clamped to MinScale..MaxScale. With
            // Radius 1.2, a distance of 0.6 gives 0.5, and 0.24 gives 0.2, which is raised to 0.3.
            float scale = dis / Radius;
            scale = (MaxScale > scale) ? scale : MaxScale;
            scale = (MinScale < scale) ? scale : MinScale;
            parentTransform.localScale = Vector3.one * scale;


        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            Destination = other.transform.position;
            Target = other.gameObject;
            touch = true;

            sphereCollider.enabled = false;
            StartCoroutine(DestroySelf());
        }
    }

    IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(destroyTime);
        // Destroying the parent also removes this component.
        Destroy(parentTransform.gameObject);
    }



}
