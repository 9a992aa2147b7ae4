using UnityEngine;

public enum WeaponType
{
    /// <summary>
    /// None is 0, so an unassigned WeaponType field reads as None.
    /// </summary>
    None = 0,
    DefaultGun = 1,
    SubmachineGun = 2, //冲锋枪
    ShotGun = 3,       //霰弹枪
    SniperGun = 4,     //狙击枪
    Cannon = 5,        //火炮
    TrackRocketGun = 6,//火箭筒
    RepeatGun = 7      //机关枪
}
