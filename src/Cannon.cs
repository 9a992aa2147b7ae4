using UnityEngine;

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
        ReadTable(t, WeaponType.Cannon, 3.0f);
	}
		
    public override void Shoot(bool isRookieGuide = false)
    {
        if (!ReadyToShoot())
            return;

        base.Shoot();
        SpawnBullet("Bullet_Cannon_New", bulletDirections[0].forward, true, isRookieGuide);
    }
}
