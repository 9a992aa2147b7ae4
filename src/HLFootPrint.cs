/*
 * Pooled footprint that swaps between normal and shine materials. It despawns to FootPrintPool
 * once accumulated frame time exceeds disappearTime, and OnEnable resets the timers for each
 * reuse.
 */
using UnityEngine;
using PathologicalGames;

public class HLFootPrint : MonoBehaviour
{
	public Material NormalMat;
	public Material ShineMat;
	public float disappearTime = 2f;
    private float curTime;
    private float lastTime;

    public void Shine()
    {
        GetComponent<Renderer>().material = ShineMat;
    }

    public void Fade()
    {
        GetComponent<Renderer>().material = NormalMat;
    }

    void Update()
    {
        curTime += Time.deltaTime;
        if ((curTime - lastTime) > disappearTime)
        {
            lastTime = Time.time;
            PoolManager.Pools["FootPrintPool"].Despawn(transform);
        }
    }
    void OnEnable()
    {
        curTime = 0;
        lastTime = 0;
    }
}
