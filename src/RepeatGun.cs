using UnityEngine;
using System.Collections;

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

        // HLCharBigDaddy sets GunIndex 0 for this gun whatever the field says.
        ReadTable(t, WeaponType.RepeatGun, 0.0f);
    }

    public override void Shoot(bool isRookieGuide = false)
    {
        if (!ReadyToShoot())
            return;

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
        SpawnBullet("Bullet_MachineGun_New", bulletDirections[0].forward, false, isRookieGuide);
    }
}
