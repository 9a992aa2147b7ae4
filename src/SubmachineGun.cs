using UnityEngine;

public class SubmachineGun : WeaponBase 
{
    public SubmachineGun()
    {
        
    }

	public override void Init(WeaponData.WeaponTypeData t)
	{		
        base.Init(t);
        ReadTable(t, WeaponType.SubmachineGun, 0.0f);
	}
		
    public override void Shoot(bool isRookieGuide = false)
    {
        if (!ReadyToShoot())
            return;

        base.Shoot();
        SpawnBullet("Bullet_Carbine_New", bulletDirections[0].forward, false, isRookieGuide);
    }
}
