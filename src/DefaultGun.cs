using UnityEngine;
using PathologicalGames;

/// <summary>
/// 手枪 (pistol), the gun BigDaddy always has: its magazine is unlimited, so HLCharBigDaddy fires
/// it without checking or spending ammo, and the UI shows no ammo count for it.
/// </summary>
public class DefaultGun : WeaponBase 
{
    public DefaultGun()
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

        weaponType = WeaponType.DefaultGun;
        // A zero attackFrequency read from the table makes this interval infinite, so the gun can
        // never fire.
        ShootInterval = 1.0f / attackFrequency;

        // HLCharBigDaddy sets GunIndex 0 for this gun whatever the field says.
        gunIndex = 0.0f;

        // The pistol spends no ammo, but HLCharBigDaddy seeds the starting ammo from the limit of
        // the gun it starts with, so the limit is still read and published.
        bulletLimit = tableData.maxBulletCount;
        icon = tableData.icon;

        Singleton<SkillDataManager>.Instance.AddAllBulletLimit(ref bulletLimit);

        // bulletData is indexed by id - 1, so weapon ids must start at 1 with no gaps.
        Singleton<TableDataManager>.Instance.GetWeaponData.bulletData[tableData.id - 1] = bulletLimit;
    }

    public override void Shoot(bool isRookieGuide = false)
    {
        // Real time keeps the fire-rate limit independent of Time.timeScale.
        if(Time.realtimeSinceStartup - lastShootTime < ShootInterval)
            return;

        lastShootTime = Time.realtimeSinceStartup;

        base.Shoot();
        Transform bullet = PoolManager.Pools["BulletPool"].Spawn("Bullet_Pistol_New");
        bullet.position = bulletSpawns[0].position;

        bullet.forward = bulletDirections[0].forward;
        bullet.GetComponent<HLBullet>().Shoot(bullet.forward, false, tableData, isRookieGuide);
    }
}
