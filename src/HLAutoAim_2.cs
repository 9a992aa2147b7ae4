/*
 * Keeps a set of nearby enemies and turns the parent character toward the nearest one that lies
 * inside a cone around its movement direction. OnTriggerStay adds every "Enemy"-tagged object
 * touching the sphere trigger, keyed by instance ID. Each Update, AimTarget drops destroyed, dead
 * or out-of-radius entries, picks the closest enemy in the cone, and publishes it in the static
 * nearestEnemy. It then rotates the parent to face that enemy and moves the character's FaceTo
 * marker onto it.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLAutoAim_2: MonoBehaviour {
	public Dictionary<int, GameObject> enemiesInRange;
	private float halfSearchDegree;
	private Transform parentTransform;
	public float Radius = 8.0f;
	public float SearchDegree = 360.0f;
	public BigDaddy_2 charBigDaddy;
	
	private SphereCollider sphereCollider;
	
	public static GameObject nearestEnemy = null;


	// Use this for initialization
	void Awake () {
		parentTransform = transform.parent;
		enemiesInRange = new Dictionary<int, GameObject>();
		sphereCollider = GetComponent<SphereCollider>();
		// Computed only once, so later changes to SearchDegree have no effect; the default 360
		// gives 180, which lets every direction pass because Vector3.Angle never exceeds 180.
		halfSearchDegree = SearchDegree / 2.0f;
	}

	void Start () {
		charBigDaddy = transform.parent.GetComponent<BigDaddy_2>();
	}
	
	void OnEnable () {
		// Start assigns charBigDaddy after the first OnEnable, so on the first enable this is
		// skipped unless the field was set in the inspector, and the default Radius stays.
		if (charBigDaddy)
		{
			Radius = charBigDaddy.curWeapon.lockEnemyRange;
			sphereCollider.radius = Radius;
		}
		sphereCollider.enabled = true;
	}
	
	void Update()
	{
		AimTarget();
	}

	public void AimTarget()
	{
		if (parentTransform == null)
		{
			return;
		}
		// Negative, so it is never the distance to beat; the first enemy inside the cone always
		// sets the starting distance.
		float nearestDis = -0.1f;
		nearestEnemy = null;
		
		// Rebuilds the dictionary without destroyed objects, which Unity's null check reports as
		// null; the distance loop below reads their transforms and would fail on them.
		Dictionary<int, GameObject> newRange = new Dictionary<int, GameObject>();
		foreach (var kv in enemiesInRange) {
			if (kv.Value != null) {
				newRange.Add(kv.Key, kv.Value);
			}
		}
		enemiesInRange = newRange;
		
		// Keys are collected first and removed afterwards, because a dictionary cannot be changed
		// while it is being enumerated.
		List<int> enemyToDel = new List<int>();
		
		//clear dead enemy
		foreach (var kv in enemiesInRange) {
			float dis = Vector3.Distance(kv.Value.transform.position, gameObject.transform.position);
			if (dis > Radius || kv.Value.transform.GetComponent<HLCreature>().IsDead) {
				enemyToDel.Add(kv.Key);
			}
		}
		
		foreach (var key in enemyToDel) {
			enemiesInRange.Remove(key);
		}
		
		//find the nearest alive enemy
		foreach (var kv in enemiesInRange) {
			if (nearestEnemy == null && IsTargetInsideSearchDegree(kv.Value)) {
				nearestDis = Vector3.Distance(kv.Value.transform.position, gameObject.transform.position);
				nearestEnemy = kv.Value;
			}
			else {
				float dis = Vector3.Distance(kv.Value.transform.position, gameObject.transform.position);
				if (dis < nearestDis && IsTargetInsideSearchDegree(kv.Value)) {
					nearestDis = dis;
					nearestEnemy = kv.Value;
				}
			}
		}
		
		//aim at the nearest enemy
		if (enemiesInRange.Count > 0 && nearestEnemy) {
			parentTransform.LookAt(nearestEnemy.transform.position);
			charBigDaddy.FaceTo.transform.position = nearestEnemy.transform.position;
			// Vector3.Angle is unsigned, so the yaw correction always turns by the negative of the
			// gap between the weapon's bulletDirection and the parent's forward.
			float angle = Vector3.Angle(charBigDaddy.bulletDirection.forward, parentTransform.forward);
			parentTransform.Rotate(0f, -angle, 0f);
			
			// LookAt tilts the parent when the enemy is higher or lower, so pitch and roll are
			// cleared and only the yaw is kept.
			parentTransform.eulerAngles = new Vector3 (0f, parentTransform.eulerAngles.y, 0f);
		}
	}

	bool IsTargetInsideSearchDegree(GameObject target)
	{
		if (parentTransform == null || target == null)
		{
			return false;
		}
		// The cone is measured from the character's MoveDirection, not from where the parent
		// currently faces.
		float angle = Vector3.Angle(charBigDaddy.MoveDirection, target.transform.position - parentTransform.position);
		if (angle > halfSearchDegree)
		{
			return false;
		}
		return true;
	}

	void OnTriggerStay ( Collider other )
	{
		GameObject obj = other.gameObject;
		if ( obj.tag == "Enemy" && !enemiesInRange.ContainsKey( obj.GetInstanceID() ) ) {
			enemiesInRange.Add( obj.GetInstanceID(), obj);
		}
	}
}
