/*
 * Sets up and fires a submachine gun on top of WeaponBase, in the same steps as the sniper. Init
 * copies the weapon row's stats and sets ShootInterval from attackFrequency. It raises bulletLimit
 * through SkillDataManager and writes the result into the weapon table's bulletData. Shoot limits
 * the fire rate by real time, then spawns a "Bullet_Carbine_New" bullet from "BulletPool" at the
 * first spawn point and passes it the weapon row.
 */
using UnityEngine;
using PathologicalGames;

public class SubmachineGun : WeaponBase 
{
    public SubmachineGun()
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
	
		weaponType = WeaponType.SubmachineGun;
        // An attackFrequency of 10 gives 0.1 seconds between shots.
        ShootInterval = 1.0f / attackFrequency;

        gunIndex = 0.0f;

        bulletLimit = tableData.maxBulletCount;
        icon = tableData.icon;

        // Skill bonuses adjust bulletLimit in place through the ref argument before it is saved.
        Singleton<SkillDataManager>.Instance.AddAllBulletLimit(ref bulletLimit);

        // Slot id - 1 holds this weapon's limit, so weapon id 3 writes slot 2.
        Singleton<TableDataManager>.Instance.GetWeaponData.bulletData[tableData.id - 1] = bulletLimit;
	}
		
    public override void Shoot(bool isRookieGuide = false)
    {
        // Calls that come sooner than ShootInterval real seconds after the last shot do nothing.
        if(Time.realtimeSinceStartup - lastShootTime < ShootInterval)
            return;

        lastShootTime = Time.realtimeSinceStartup;

        base.Shoot();
        Transform bullet = PoolManager.Pools["BulletPool"].Spawn("Bullet_Carbine_New");
        bullet.position = bulletSpawns[0].position;

        bullet.forward = bulletDirections[0].forward;
        bullet.GetComponent<HLBullet>().Shoot(bullet.forward, false, tableData, isRookieGuide);
    }
}
