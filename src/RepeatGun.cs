using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// 机关枪 (machine gun): each shot fires a burst of trajectoryQuantity bullets one after another.
/// </summary>
public class RepeatGun : WeaponBase 
{
    /// <summary>
    /// Seconds between the bullets of one burst.
    /// </summary>
    private float burstInterval = 0.05f;

    public RepeatGun()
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

        weaponType = WeaponType.RepeatGun;
        // A zero attackFrequency read from the table makes this interval infinite, so the gun can
        // never fire.
        ShootInterval = 1.0f / attackFrequency;

        // HLCharBigDaddy sets GunIndex 0 for this gun whatever the field says.
        gunIndex = 0.0f;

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

        // One bullet at least, even if the table gives less; the whole burst costs one round.
        int count = (int)trajectoryQuantity;
        if (count < 1)
        {
            count = 1;
        }
        FireBullet(isRookieGuide);
        if (count > 1)
        {
            StartCoroutine(Burst(count - 1, isRookieGuide));
        }
    }

    IEnumerator Burst(int count, bool isRookieGuide)
    {
        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(burstInterval);
            FireBullet(isRookieGuide);
        }
    }

    /// <summary>
    /// Each bullet leaves from where the gun points at that moment, so a burst follows BigDaddy's
    /// turn.
    /// </summary>
    void FireBullet(bool isRookieGuide)
    {
        Transform bullet = PoolManager.Pools["BulletPool"].Spawn("Bullet_MachineGun_New");
        bullet.position = bulletSpawns[0].position;

        bullet.forward = bulletDirections[0].forward;
        bullet.GetComponent<HLBullet>().Shoot(bullet.forward, false, tableData, isRookieGuide);
    }
}
