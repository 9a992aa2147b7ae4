using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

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

	/// <summary>
	/// The gun's values from its table row, read as SniperGun and SubmachineGun read theirs, by the
	/// other guns' Init after base.Init, with its WeaponType and the Animator's GunIndex
	/// (submachine gun 0, shotgun 1, sniper 2, cannon 3).
	/// A zero attackFrequency makes the interval infinite, so the gun can never fire. The skill
	/// bonus is folded into bulletLimit before it is published, so the shared table holds the
	/// boosted cap; bulletData is indexed by id - 1, so weapon ids must start at 1 with no gaps.
	/// </summary>
	protected void ReadTable(WeaponData.WeaponTypeData t, WeaponType type, float animatorGunIndex)
	{
		tableData = t;

		hurt = tableData.hurt;
		firingRange = tableData.firingRange;
		lockEnemyRange = tableData.lockEnemyRange;
		trajectorySpeed = tableData.trajectorySpeed;
		trajectoryQuantity = tableData.trajectoryQuantity;
		attackFrequency = tableData.attackFrequency;

		weaponType = type;
		ShootInterval = 1.0f / attackFrequency;
		gunIndex = animatorGunIndex;

		bulletLimit = tableData.maxBulletCount;
		icon = tableData.icon;
		Singleton<SkillDataManager>.Instance.AddAllBulletLimit(ref bulletLimit);
		Singleton<TableDataManager>.Instance.GetWeaponData.bulletData[tableData.id - 1] = bulletLimit;
	}

	/// <summary>
	/// The fire-rate limit on real time, so it holds while Time.timeScale is slowed or zero: true,
	/// with the time stamped, when a shot may go (before base.Shoot, so a rejected call never
	/// reaches it).
	/// </summary>
	protected bool ReadyToShoot()
	{
		if (Time.realtimeSinceStartup - lastShootTime < ShootInterval)
			return false;

		lastShootTime = Time.realtimeSinceStartup;
		return true;
	}

	/// <summary>
	/// One bullet of that pool prefab from the spawn point along forward; a penetrating one (the
	/// cannon's) hurts every enemy on its way.
	/// </summary>
	protected void SpawnBullet(string prefab, Vector3 forward, bool penetrating, bool isRookieGuide)
	{
		Transform bullet = PoolManager.Pools["BulletPool"].Spawn(prefab);
		bullet.position = bulletSpawns[0].position;

		bullet.forward = forward;
		bullet.GetComponent<HLBullet>().Shoot(bullet.forward, penetrating, tableData, isRookieGuide);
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
