/*
 * An item sphere that also destroys itself _LifeTime seconds after its Awake, whether or not it
 * was picked up.
 */
using UnityEngine;

public class HLResourceSphere : HLItemSphere
{
    public float _LifeTime = 3f;
    private float _SpawnTime;

    void Awake()
    {
        _SpawnTime = Time.time;
    }

    protected override void Update()
    {
        base.Update();
        if (Time.time - _SpawnTime > _LifeTime)
        {
             Destroy(gameObject);
        }
    }
}
