/*
 * Base map block holding grid coordinates, element type and a bullet-collision flag; Awake runs
 * the virtual Init, which sets up any navmesh obstacle.
 */
using UnityEngine;

public class HLBlock : MonoBehaviour
{
    public int X;
    public int Y;

    public HLMapGenerator.HLMapElementType Type;

    public bool CollideWithBullet = false;

    protected void Awake()
    {
        this.Init();

    }

    public virtual void Init()
    {
        // Blocks without a NavMeshObstacle skip this; otherwise it becomes a half-unit wide,
        // one-unit tall box that carves the navmesh.
        NavMeshObstacle obs = transform.GetComponent<NavMeshObstacle>();
        if (obs != null)
        {
            obs.center = new Vector3(0, 0.5f, 0);
            obs.size = new Vector3(0.5f, 1, 0.5f);
            obs.carving = true;
            obs.carvingMoveThreshold = 0.01f;
        }
    }
}
