using UnityEngine;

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

        ReadTable(t, WeaponType.ShotGun, 1.0f);
    }

    public override void Shoot(bool isRookieGuide = false)
    {
        if (!ReadyToShoot())
            return;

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
            SpawnBullet("Bullet_Shotgun_New", Quaternion.AngleAxis(firstAngle + spreadAngle * i, Vector3.up) * forward, false, isRookieGuide);
        }
    }
}
