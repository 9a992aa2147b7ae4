using UnityEngine;
using PathologicalGames;

/// <summary>
/// 粒子加农炮 (particle cannon): a slow-firing gun whose shell flies through enemies like the
/// sniper's bullet.
/// </summary>
public class Cannon : WeaponBase 
{
    public Cannon()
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

        weaponType = WeaponType.Cannon;
        // A zero attackFrequency read from the table makes this interval infinite, so the gun can
        // never fire.
        ShootInterval = 1.0f / attackFrequency;

        // The Animator's GunIndex follows WeaponType: submachine gun 0, shotgun 1, sniper 2,
        // cannon 3.
        gunIndex = 3.0f;

        bulletLimit = tableData.maxBulletCount;
        icon = tableData.icon;

        // The skill bonus is folded into bulletLimit before it is published, as for the other
        // guns.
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
        Transform bullet = PoolManager.Pools["BulletPool"].Spawn("Bullet_Cannon_New");
        bullet.position = bulletSpawns[0].position;

        bullet.forward = bulletDirections[0].forward;
        // Penetrating, as the sniper's bullet: the shell hurts every enemy on its way.
        bullet.GetComponent<HLBullet>().Shoot(bullet.forward, true, tableData, isRookieGuide);
    }
}
