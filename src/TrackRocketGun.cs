/*
 * A WeaponBase subclass whose Init and Shoot only pass through to the base class and whose Update
 * is empty.
 */
using UnityEngine;

public class TrackRocketGun : WeaponBase 
{
    public TrackRocketGun()
    {
        
    }

	public override void Init(WeaponData.WeaponTypeData t)
	{		
        base.Init(t);
	}

	private void Update()
	{

	}
		
    public override void Shoot(bool isRookieGuide = false)
    {
        base.Shoot();
	}
}
