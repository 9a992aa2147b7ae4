/*
 * Each frame, this picks the closest enemy near the character and turns the parent object toward
 * it. A trigger sphere adds every object tagged "Enemy" that it touches to a dictionary keyed by
 * instance ID. AimTarget then removes destroyed, dead and out-of-radius entries, and picks the
 * nearest remaining enemy inside a cone around the character's movement direction. The result is
 * published through the static nearestEnemy, and the character is rotated to face it.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLAutoAim_3 : MonoBehaviour
{
    public float Radius = 8.0f;
    public float SearchDegree = 360.0f;
    /// <summary>
    /// Keyed by GetInstanceID, so repeated trigger contacts from one object add it only once.
    /// </summary>
    public Dictionary<int, GameObject> enemiesInRange;
    /// <summary>
    /// Computed once in Awake. With the default 360 it is 180, so the cone test accepts every
    /// direction, because Vector3.Angle never exceeds 180.
    /// </summary>
    float halfSearchDegree;
    Transform parentTransform;
    public BigDaddy_3 charBigDaddy;
    SphereCollider sphereCollider;
    /// <summary>
    /// Static, so it is shared by every instance. AimTarget resets it to null on each call, so it
    /// stays null when no enemy qualifies.
    /// </summary>
    public static GameObject nearestEnemy;

    void Awake()
    {
        parentTransform = this.transform.parent;
        enemiesInRange = new Dictionary<int, GameObject>();
        sphereCollider = this.GetComponent<SphereCollider>();
        halfSearchDegree = SearchDegree / 2;
    }

    void Start()
    {
        charBigDaddy = transform.parent.GetComponent<BigDaddy_3>();
    }

    void OnEnable()
    {
        // On the first enable, OnEnable runs before Start, so this branch only runs then if
        // charBigDaddy was assigned in the inspector.
        if(charBigDaddy)
        {
            Radius = charBigDaddy.curWeapon.lockEnemyRange;
            sphereCollider.radius = Radius;
        }
        sphereCollider.enabled = true;
        
    }
    void Update()
    {
        AimTarget();
    }

    public void AimTarget()
    {
        if(parentTransform == null)
        {
            return;
        }
        // The first in-cone enemy overwrites this value before it is compared, so it is only a
        // starting value.
        float nearestDistance = -0.1f;
        nearestEnemy = null;
        // Building a new dictionary drops destroyed objects, which Unity reports as null, without
        // modifying the dictionary being iterated.
        Dictionary<int, GameObject> liveEnemies = new Dictionary<int, GameObject>();
        foreach(KeyValuePair<int, GameObject> item in enemiesInRange)
        {
            if(item.Value != null)
            {
                liveEnemies.Add(item.Key, item.Value);
            }
        }
        enemiesInRange = liveEnemies;

        // Keys are collected here and removed in the next loop, because a Dictionary cannot change
        // during foreach.
        List<int> discardEnemys = new List<int>();
        foreach (KeyValuePair<int, GameObject> item in enemiesInRange)
        {
            float distance = Vector3.Distance(item.Value.transform.position, this.gameObject.transform.position);
            if (distance > Radius || item.Value.transform.GetComponent<HLCreature>().IsDead) //移除已经超出半径的敌人
            {
                discardEnemys.Add(item.Key);
            }
        }

        foreach (int key in discardEnemys)
        {
            enemiesInRange.Remove(key);
        }

        // The first in-cone entry sets the nearest enemy, and later entries replace it only when
        // strictly closer and in the cone. For example, with enemies at 5 (out of cone), 6 (in)
        // and 4 (in), the 5 fails both tests, 6 is taken first and 4 replaces it.
        foreach (KeyValuePair<int, GameObject> item in enemiesInRange)
        {
            if (null == nearestEnemy && IsTargetInsideSearchDegree(item.Value))
            {
                nearestDistance = Vector3.Distance(item.Value.transform.position, this.gameObject.transform.position);
                nearestEnemy = item.Value;
            }
            else
            {
                float distance = Vector3.Distance(item.Value.transform.position, this.gameObject.transform.position);
                if (distance < nearestDistance && IsTargetInsideSearchDegree(item.Value))
                {
                    nearestDistance = distance;
                    nearestEnemy = item.Value;
                }
            }
        }

        if (enemiesInRange.Count > 0 && nearestEnemy)
        {
            // After LookAt, the parent rotates back by the unsigned angle between the bullet
            // direction and its own facing, then keeps only its yaw so it stays upright.
            parentTransform.LookAt(nearestEnemy.transform.position);
            charBigDaddy.FaceTo.transform.position = (nearestEnemy.transform.position);
            float deltaY = Vector3.Angle(charBigDaddy.bulletDirection.forward, parentTransform.forward);
            parentTransform.Rotate(0, -deltaY, 0);
            parentTransform.eulerAngles = new Vector3(0, parentTransform.eulerAngles.y, 0);
        }
    }

    bool IsTargetInsideSearchDegree(GameObject target)
    {
        if (null == parentTransform || null == target)
        {
            return false;
        }
        // The cone is measured from charBigDaddy.MoveDirection, not from the parent's facing. For
        // example, SearchDegree 90 gives a half-angle of 45, so a target 60 degrees off is
        // rejected.
        float angle = Vector3.Angle(charBigDaddy.MoveDirection, target.transform.position - parentTransform.position);
        if (angle > halfSearchDegree)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Entries are added here and are only removed by AimTarget's null, death and distance checks.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        GameObject go = other.gameObject;
        if (go.tag == "Enemy")
        {
            if (!enemiesInRange.ContainsKey(go.GetInstanceID()))
            {
                enemiesInRange.Add(go.GetInstanceID(), go);
            }
        }
    }
}
