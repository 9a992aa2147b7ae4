/*
 * Spawns enemy prefabs at a spawn point on a fixed interval while a Player-tagged collider stays
 * inside its trigger, and swaps its material to show that state. Entering the trigger sets
 * Spawning and leaving sets Normal; Update counts the timer down and calls Spawn once it goes
 * negative. All portals share one enemy count and limit held by HLGameController.
 */
using UnityEngine;

public class HLPortal : MonoBehaviour 
{
    public enum HLPortalStatus
    {
        Normal = 0,
        Spawning,
    }
    public GameObject SpawnPoint;
    public GameObject EnemyPrefab;
    public float SpawnTime;
    private float SpawnTimeLeft;
    public Material MatNormal;
    public Material MatSpawning;
    public HLPortalStatus Stat;
    void Start () 
    {
        this.SpawnTimeLeft = 0;
        this.Stat = HLPortalStatus.Normal;
	}
	void Update () 
    {
        // The timer starts at 0, so the first spawn happens on the first frame the player is
        // inside the trigger (Spawning); with no player near, nothing spawns.
        this.SpawnTimeLeft -= Time.deltaTime;
        if( SpawnTimeLeft < 0 && this.Stat == HLPortalStatus.Spawning )
        {
            this.Spawn();
        }
	}

    public void Spawn()
    {
        // At the limit it returns before resetting the timer, so Update keeps calling Spawn every
        // frame until the shared count drops below the limit.
        if (HLSingleton<HLGameController>.Instance.EnemyCount >= HLSingleton<HLGameController>.Instance.EnemyLimit)
        {
            return;            
        }
        GameObject go = Object.Instantiate(this.EnemyPrefab) as GameObject;
        go.transform.position = this.SpawnPoint.transform.position;
        this.SpawnTimeLeft = this.SpawnTime;
        HLSingleton<HLGameController>.Instance.EnemyCount++;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            this.Stat = HLPortalStatus.Spawning;
            this.GetComponent<Renderer>().material = this.MatSpawning; 
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            this.Stat = HLPortalStatus.Normal;
            this.GetComponent<Renderer>().material = this.MatNormal; 
        }
    }
}
