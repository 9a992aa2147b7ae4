using UnityEngine;

public class SniperGun : WeaponBase 
{
    public SniperGun()
    {
        
    }

	public override void Init(WeaponData.WeaponTypeData t)
	{		
        base.Init(t);
        ReadTable(t, WeaponType.SniperGun, 2.0f);
	}
		
    public override void Shoot(bool isRookieGuide = false)
    {
        if (!ReadyToShoot())
            return;

        base.Shoot();
        SpawnBullet("Bullet_Sniper_New", bulletDirections[0].forward, true, isRookieGuide);
    }
}
