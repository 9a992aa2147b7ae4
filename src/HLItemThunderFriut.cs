/*
 * An area effect that, for a set duration, strikes one random enemy inside its sphere trigger
 * every attackInterval seconds with a thunder effect, stiffness and damage. Trigger enter and exit
 * keep the list of enemies in range, and Update removes the object once the duration has passed.
 * Init overwrites the settings and the trigger radius, so it needs the sphere that Awake caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HLItemThunderFriut : MonoBehaviour
{
    public float duration = 3;
    public int damage = 1;
    public float stiffnessDuration = 3;
    public float range = 3;
    public float attackInterval = 0.3f;
    /// <summary>
    /// Starts one default interval in the past, so the first strike can land at once.
    /// </summary>
    private float lastAttackTime = -0.3f;
    private float startTime;
    private List<Transform> enemys = new List<Transform>();
    private SphereCollider sphere;

    void Awake()
    {
        sphere = GetComponent<SphereCollider>();
    }

    // Use this for initialization
    void Start()
    {
        startTime = Time.time;
    }

    public void Init(float d, int dam, float stiffness, float r,float interval)
    {
        duration = d;
        damage = dam;
        stiffnessDuration = stiffness;
        range = r;
        attackInterval = interval;
        // Only Init resizes the trigger; without Init, the radius set on the collider stays.
        sphere.radius = range;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - startTime > duration)
        {
            sphere.radius = 0;
            Destroy(gameObject);
        }
        else
        {
            GetOnColliderEnemy();
        }
    }

    private void GetOnColliderEnemy()
    {
        if (Time.time - lastAttackTime > attackInterval)
        {
            if (enemys.Count > 0)
            {
                // Random.Range with ints excludes the upper bound, so the index always lies inside
                // the list.
                int index = UnityEngine.Random.Range(0, enemys.Count);
                // A destroyed or inactive pick does not reset lastAttackTime, so another random
                // pick is tried next frame.
                if (enemys[index] != null && enemys[index].gameObject.activeSelf)
                {
                    HLEnemy enemy = enemys[index].GetComponent<HLEnemy>();
                    enemy.AddThunderEffect();
                    enemy.AddEffect(HLCreature.HLEffect.Stiffness, stiffnessDuration, 0);
                    enemy.Hurt(damage);
                    lastAttackTime = Time.time;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            // The same enemy entering twice is added twice, which doubles its chance of being
            // picked.
            enemys.Add(other.transform);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy")
        {
            enemys.Remove(other.transform);
        }
    }
}
