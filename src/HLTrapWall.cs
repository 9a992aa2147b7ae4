using UnityEngine;

/// <summary>
/// Removes itself _LifeTime seconds after Awake.
/// </summary>
public class HLTrapWall : MonoBehaviour
{

    public float _LifeTime;

    float _DestroyTime;

    // Use this for initialization
    void Awake()
    {
        _DestroyTime = Time.time + _LifeTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > _DestroyTime)
        {
            Destroy(this.gameObject);
        }
    }
}
