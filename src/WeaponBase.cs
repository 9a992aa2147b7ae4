using UnityEngine;
using System.Collections.Generic;

public abstract class WeaponBase : MonoBehaviour {
	public enum TrajectoryType{
		None,
		ShortDistance,
		MediumDistance,
		FarDistance
	}

	public int id = 1;
	public WeaponType weaponType = WeaponType.SubmachineGun;
	public int hurt = 1;
	public float firingRange = 20;
	public float lockEnemyRange = 8;
	public float trajectorySpeed = 300;
	public float trajectoryQuantity = 1;
	public float attackFrequency = 3;
	public TrajectoryType trajectoryType = TrajectoryType.ShortDistance;

	public List<Transform> bulletSpawns = new List<Transform> ();
	public List<Transform> bulletDirections = new List<Transform> ();
	public List<ParticleSystem> fireParticles = new List<ParticleSystem> ();

	public ParticleSystem hitEffects;

	public float ShootInterval;
	protected float lastShootTime = 0f;
	public WeaponData.WeaponTypeData tableData;
	public float gunIndex;
	public int bulletLimit;
	public string icon;
	public AudioSource audioSource;

	/// <summary>
	/// Only the id comes from the table row; the model needs BulletSpawn, its BulletDirection
	/// child, and FireEffectPivot.
	/// </summary>
	public virtual void Init(WeaponData.WeaponTypeData tableData){
		id = tableData.id;
		Transform bulletSpawn = transform.FindChild("BulletSpawn");
		if (bulletSpawn == null) {
			Debug.LogError("cant find BulletSpawn");
			return;
		}
		bulletSpawns.Add (bulletSpawn);
		// The direction marker is looked up under the spawn point, not the weapon root.
		Transform bulletDirection = bulletSpawns [0].FindChild ("BulletDirection");
		if (bulletDirection == null) {
			Debug.LogError("cant find BulletDirection");
			return;
		}
		bulletDirections.Add (bulletDirection);


		fireParticles.AddRange (transform.FindChild("FireEffectPivot").GetComponentsInChildren<ParticleSystem> (true));
		fireParticles [0].gameObject.SetActive (false);
		audioSource = GetComponentInChildren<AudioSource> ();
		
	}

	public List<Transform> GetBulletSpawns{
		get{ return bulletSpawns;}
	}

	public List<Transform> GetBulletDirections{
		get{ return bulletDirections;}
	}

	public void SetVisible(bool b){
		gameObject.SetActive (b);
	}

	public virtual void Shoot(bool isRookieGuide = false){

		audioSource.Play ();
		// Init hides the first effect's object, and Play shows nothing on an inactive object, so
		// it is switched on before the loop.
		fireParticles [0].gameObject.SetActive (true);
		for (int i = 0; i < fireParticles.Count; i++) {
			fireParticles [i].Play ();
		}
	}
}
