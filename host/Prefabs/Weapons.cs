using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The WeaponData rows as the gun pickups need them, and the bullets BigDaddy's guns take
    /// from the BulletPool (HLBullet, a Rigidbody without gravity, a trigger).
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>A WeaponData row as the prefabs need it (the table's ids, names and levels).</summary>
        private struct WeaponRow
        {
            public int Id;
            public string Path;
            public int NameId;
            public int Level;

            public WeaponRow(int id, string path, int nameId, int level)
            {
                Id = id;
                Path = path;
                NameId = nameId;
                Level = level;
            }
        }

        private static readonly WeaponRow[] WeaponRows =
        {
            new WeaponRow(1, "Carbine", 201, 1),
            new WeaponRow(2, "Sniper", 202, 2),
            new WeaponRow(3, "Cannon", 203, 3),
            new WeaponRow(4, "Gatling", 204, 2),
            new WeaponRow(5, "Shotgun", 205, 2),
            new WeaponRow(6, "Pistol", 206, 1),
        };

        /// <summary>The bullet prefab names the guns spawn from the BulletPool.</summary>
        internal static readonly string[] BulletNames =
        {
            "Bullet_Carbine_New", "Bullet_Sniper_New", "Bullet_Shotgun_New",
            "Bullet_Cannon_New", "Bullet_MachineGun_New", "Bullet_Pistol_New",
        };

        /// <summary>
        /// The guns themselves (Prefabs/weapons/&lt;prefabPath&gt;, one a WeaponData row: the gun
        /// class, BulletSpawn/BulletDirection, FireEffectPivot, the shot sound) are registered with
        /// the rookie guides (host/Scenes/Guide2.cs, Weapon&lt;T&gt;), which load them too: one
        /// builder a path.
        /// </summary>
        private static void RegisterWeapons()
        {
        }

        /// <summary>A bullet of the BulletPool (an asset the pool instantiates).</summary>
        internal static Transform Bullet(string name)
        {
            return Kit.Prefab("Bullets/" + name, () =>
            {
                GameObject bullet = new GameObject(name);
                Sphere(bullet, 0.15f, true);
                Rigidbody body = bullet.AddComponent<Rigidbody>();
                body.useGravity = false;
                Model(bullet);
                bullet.AddComponent<HLBullet>();
                return bullet;
            }).transform;
        }
    }
}
