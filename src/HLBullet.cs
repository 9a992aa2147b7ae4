using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// BigDaddy's bullet, spawned by the guns from the "BulletPool". It is pushed along the gun's
/// direction with the weapon's trajectorySpeed, as HLEnemyBullet is with its speed, hurts the
/// enemies it hits with the weapon's hurt and knockback, and goes back to the pool at the end of
/// the weapon's firingRange or when it hits a wall. Penetrating bullets (the sniper's) fly on
/// through enemies, hurting each one once.
/// </summary>
public class HLBullet : MonoBehaviour
{
    private const string PoolName = "BulletPool";

    /// <summary>
    /// Fallback life, as HLEnemyBullet's disappearTime: a bullet that never reaches its range is
    /// still returned.
    /// </summary>
    private float disappearTime = 2f;

    private WeaponData.WeaponTypeData weaponData;
    private int damage;
    private bool isPenetrate;
    private bool isRookieGuide;
    private Vector3 original;
    private float firingRangePow;
    private bool isFlying = false;
    private List<GameObject> hitEnemies = new List<GameObject>();

    /// <summary>
    /// isRookieGuide marks the rookie guide scenes, whose enemies are HLEnemy_2 and HLEnemy_3 and
    /// where the player's skills do not apply.
    /// </summary>
    public void Shoot(Vector3 dir, bool isPenetrate, WeaponData.WeaponTypeData data, bool isRookieGuide)
    {
        weaponData = data;
        this.isPenetrate = isPenetrate;
        this.isRookieGuide = isRookieGuide;

        damage = data.hurt;
        if (!isRookieGuide)
        {
            // The "gun damage doubled" skill multiplies every bullet's damage.
            damage = (int)(damage * Singleton<SkillDataManager>.Instance.DoubleDamageTrigger());
        }

        // Range is measured from the spawn point; it is kept squared so Update needs no root.
        original = transform.position;
        firingRangePow = data.firingRange * data.firingRange;
        hitEnemies.Clear();
        isFlying = true;

        // A pooled bullet keeps its old velocity, so it is cleared before the new push.
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        rb.AddForce(dir.normalized * data.trajectorySpeed);

        CancelInvoke("Despawn");
        Invoke("Despawn", disappearTime);
    }

    void Update()
    {
        if (isFlying && Vector3.SqrMagnitude(transform.position - original) >= firingRangePow)
        {
            Despawn();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isFlying)
        {
            return;
        }
        if (other.transform.tag == "Trap")
        {
            Despawn();
            return;
        }
        if (other.transform.tag == "Block")
        {
            HLBlock block = other.GetComponent<HLBlock>();
            if (block != null && block.CollideWithBullet)
            {
                Despawn();
            }
            return;
        }

        if (HurtEnemy(other.gameObject) && !isPenetrate)
        {
            Despawn();
        }
    }

    /// <summary>
    /// Returns true when obj is a living enemy of this scene that the bullet has not hit yet. The
    /// knockback is set before the damage, so a killing hit throws the enemy with
    /// dieRepulseParameter.
    /// </summary>
    bool HurtEnemy(GameObject obj)
    {
        if (hitEnemies.Contains(obj))
        {
            return false;
        }

        if (isRookieGuide)
        {
            HLEnemy_2 enemy2 = obj.GetComponent<HLEnemy_2>();
            if (enemy2 != null && !enemy2.IsDead)
            {
                hitEnemies.Add(obj);
                enemy2.SetHurtDirection(transform.position, weaponData.repulseParameter, weaponData.dieRepulseParameter);
                enemy2.Hurt(damage);
                return true;
            }
            HLEnemy_3 enemy3 = obj.GetComponent<HLEnemy_3>();
            if (enemy3 != null && !enemy3.IsDead)
            {
                hitEnemies.Add(obj);
                enemy3.SetHurtDirection(transform.position, weaponData.repulseParameter, weaponData.dieRepulseParameter);
                enemy3.Hurt(damage);
                return true;
            }
            return false;
        }

        HLEnemy enemy = obj.GetComponent<HLEnemy>();
        if (enemy != null && !enemy.IsDead)
        {
            hitEnemies.Add(obj);
            enemy.SetHurtDirection(transform.position, weaponData.repulseParameter, weaponData.dieRepulseParameter);
            enemy.Hurt(damage);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pooled bullets go back to the "BulletPool"; anything the pool did not spawn is destroyed.
    /// </summary>
    void Despawn()
    {
        if (!isFlying)
        {
            return;
        }
        isFlying = false;
        CancelInvoke("Despawn");
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        if (PoolManager.Pools[PoolName].IsSpawned(transform))
        {
            PoolManager.Pools[PoolName].Despawn(transform);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
