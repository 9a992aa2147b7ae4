/*
 * Sets up and fires a sniper weapon on top of WeaponBase. Init copies the weapon row's stats into
 * the inherited fields and derives the shot interval. It then raises the bullet limit through
 * SkillDataManager and stores the result in the shared weapon table's bulletData. Shoot limits the
 * fire rate by real time, takes a "Bullet_Sniper_New" bullet from the "BulletPool" pool, places it
 * at the first spawn point facing the first direction transform, and passes it the weapon row.
 */
using UnityEngine;
using PathologicalGames;

public class SniperGun : WeaponBase 
{
    public SniperGun()
    {
        
    }

	public override void Init(WeaponData.WeaponTypeData t)
	{		
        base.Init(t);

		tableData = t;

		hurt = tableData.hurt;
		firingRange = tableData.firingRange;	
		lockEnemyRange = tableData.lockEnemyRange;
		trajectorySpeed = tableData.trajectorySpeed;
		trajectoryQuantity = tableData.trajectoryQuantity;
		attackFrequency = tableData.attackFrequency;	
	
		weaponType = WeaponType.SniperGun;
        // Turns shots per second into seconds between shots; an attackFrequency of 2 gives 0.5.
        ShootInterval = 1.0f / attackFrequency;

        gunIndex = 2.0f;

        bulletLimit = tableData.maxBulletCount;
        icon = tableData.icon;

        // Passed by ref so skills can raise bulletLimit in place before it is stored.
        Singleton<SkillDataManager>.Instance.AddAllBulletLimit(ref bulletLimit);

        // bulletData is indexed by id - 1, so weapon id 1 fills slot 0.
        Singleton<TableDataManager>.Instance.GetWeaponData.bulletData[tableData.id - 1] = bulletLimit;
	}
		
    public override void Shoot(bool isRookieGuide = false)
    {
        // realtimeSinceStartup ignores Time.timeScale, so the interval is measured in real seconds
        // even when game time is scaled.
        if(Time.realtimeSinceStartup - lastShootTime < ShootInterval)
            return;

        lastShootTime = Time.realtimeSinceStartup;

        base.Shoot();
        Transform bullet = PoolManager.Pools["BulletPool"].Spawn("Bullet_Sniper_New");
        bullet.position = bulletSpawns[0].position;

        bullet.forward = bulletDirections[0].forward;
        bullet.GetComponent<HLBullet>().Shoot(bullet.forward, true, tableData, isRookieGuide);
    }
}
