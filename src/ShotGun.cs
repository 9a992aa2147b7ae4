using UnityEngine;
using PathologicalGames;

/// <summary>
/// 霰弹枪 (shotgun): each shot fans out trajectoryQuantity pellets around the gun's direction.
/// </summary>
public class ShotGun : WeaponBase 
{
    /// <summary>
    /// Degrees between neighbouring pellets; the fan is centred on the gun's direction, so 3
    /// pellets fly at -10, 0 and 10 degrees.
    /// </summary>
    private float spreadAngle = 10.0f;

    public ShotGun()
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

        weaponType = WeaponType.ShotGun;
        // A zero attackFrequency read from the table makes this interval infinite, so the gun can
        // never fire.
        ShootInterval = 1.0f / attackFrequency;

        // The Animator's GunIndex follows WeaponType: submachine gun 0, shotgun 1, sniper 2.
        gunIndex = 1.0f;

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

        // One pellet at least, even if the table gives less.
        int count = (int)trajectoryQuantity;
        if (count < 1)
        {
            count = 1;
        }
        Vector3 forward = bulletDirections[0].forward;
        float firstAngle = -spreadAngle * (count - 1) * 0.5f;
        for (int i = 0; i < count; i++)
        {
            Transform bullet = PoolManager.Pools["BulletPool"].Spawn("Bullet_Shotgun_New");
            bullet.position = bulletSpawns[0].position;

            bullet.forward = Quaternion.AngleAxis(firstAngle + spreadAngle * i, Vector3.up) * forward;
            bullet.GetComponent<HLBullet>().Shoot(bullet.forward, false, tableData, isRookieGuide);
        }
    }
}
