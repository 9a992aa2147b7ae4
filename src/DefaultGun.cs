using UnityEngine;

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
        // The pistol spends no ammo, but HLCharBigDaddy seeds the starting ammo from the limit of
        // the gun it starts with, so the limit is still read and published. HLCharBigDaddy sets
        // GunIndex 0 for this gun whatever the field says.
        ReadTable(t, WeaponType.DefaultGun, 0.0f);
	}
		
    public override void Shoot(bool isRookieGuide = false)
    {
        if (!ReadyToShoot())
            return;

        base.Shoot();
        SpawnBullet("Bullet_Pistol_New", bulletDirections[0].forward, false, isRookieGuide);
    }
}
