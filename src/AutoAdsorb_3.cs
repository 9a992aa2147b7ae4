/*
 * Runs on a trigger child of a pickup. When a "Player"-tagged collider enters, it heals the shared
 * HP by 2, capped at MaxHp, and turns off its own trigger so it cannot fire again. It then
 * destroys the parent after destroyTime. Once CanGetTime has run out, Update pulls the parent
 * toward the point where the player was touched and shrinks it as it nears.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Auto adsorb.
/// </summary>
public class AutoAdsorb_3 : MonoBehaviour
{
	public float Speed = 1f;
	public Vector3 Destination;
	public float acceleration = 0.8f;
	public float Radius = 1.2f;
	/// <summary>
	/// Scale bounds for the pull: the parent's scale is distance / Radius held within [MinScale,
	/// MaxScale].
	/// </summary>
	private float MaxScale = 1f;
	private float MinScale = 0.3f;

	public float destroyTime = 0.15f;
	/// <summary>
	/// Counts down from object creation; the pull only runs after it drops below zero,
	/// independently of when the touch happened.
	/// </summary>
	private float CanGetTime = 1.6f;
	private bool touch = false;
	public SphereCollider sphereCollider;
	private GameObject Target;
    private Transform parentTransform;
	// Use this for initialization
	void Awake ()
	{
		parentTransform = transform.parent;
		sphereCollider = GetComponent<SphereCollider> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		CanGetTime -= Time.deltaTime;
		if ( CanGetTime < 0 && touch) {
			// Destination is a snapshot taken on trigger entry, so the parent homes on that point
			// even if the player keeps moving.
			float distance = Vector3.Distance (Destination, parentTransform.position);
			Vector3 movedirection = Destination - parentTransform.position;
			Vector3 m_dir = movedirection.normalized;
			// Speed grows by a fixed amount per frame, not per second, so the pull speeds up
			// faster at higher frame rates.
			Speed += acceleration;
			parentTransform.position += m_dir * Speed * Time.deltaTime;
			// Example: 0.6 units away with Radius 1.2 gives scale 0.5; 3 units gives 2.5, capped
			// to 1; 0.1 gives 0.083, raised to 0.3.
			float s = distance / Radius;
			s = MaxScale > s ? s : MaxScale;
			s = MinScale < s ? s : MinScale;
			parentTransform.localScale = Vector3.one * s;

		}
		
	}



	void OnTriggerEnter (Collider other)
	{
		
		if (other.transform.tag == ("Player")) {
			Destination = other.transform.position;
			Target = other.gameObject;
			touch = true;
			sphereCollider.enabled = false;
			HLSingleton<GameController1>.Instance.HP += 2;
            if (HLSingleton<GameController1>.Instance.HP>HLSingleton<GameController1>.Instance.MaxHp)
            {
                HLSingleton<GameController1>.Instance.HP = HLSingleton<GameController1>.Instance.MaxHp;
            }
			// Destruction is timed from the touch, regardless of whether the pull has started.
			StartCoroutine (DestroySelf ());
		} 
    }

    IEnumerator DestroySelf()
    {
		yield return new WaitForSeconds (destroyTime);
		Destroy (parentTransform.gameObject);
	}
}
