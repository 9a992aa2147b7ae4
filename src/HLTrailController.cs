/*
 * Leaves footprints behind the main character and makes them shine one at a time. SpawnFootPrint
 * places a pooled footprint only after enough movement or turning since the last one, and records
 * it for replay; the replay overload places one unconditionally. Update runs at most every half
 * second, picks up the character once the map has created it, and moves the shine from one
 * footprint to the next, wrapping to the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLTrailController : HLSingleton<HLTrailController> 
{
	public GameObject FootPrintPrefab;
	GameObject MainCharacter;
	
	public float FootPrintSpawnDistance;
	
	Vector3 MainCharacterInitialPos;
	Vector3 LastSpawnPos;
	Vector3 LastSpawnEulerAngles;
	List<GameObject> FootPrintList;
	int SpawnCnt;
	
	public float FootPrintShineInterval;
	int CurShineFootPrint;
	float LastShineTime;

    float lastTime;
    float interval = 0.5f;
	
    public struct HLFootPrintData
    {
        public Vector3 Pos;
        public Vector3 EularAngles;
        public float TimeStamp;
        public int ID;
    }
	
	void Awake()
	{
		FootPrintList = new List<GameObject>();
		LastShineTime = Time.time;
	}

	void Start()
	{
        MainCharacter = HLSingleton<HLGameController>.Instance.MainCharacter;
        // Not made yet: Update picks the hero up once the map has made him.
        if (MainCharacter == null)
            return;
        MainCharacterInitialPos = MainCharacter.transform.position;
        LastSpawnPos = MainCharacterInitialPos;
        LastSpawnEulerAngles = MainCharacter.transform.eulerAngles;

	}
	
	void Update()
	{
        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
        // This 0.5 s gate also limits the shine, so a FootPrintShineInterval below 0.5 s still
        // advances at most twice a second.
        if (Time.time-lastTime>interval)
        {
            lastTime = Time.time;
            if(MainCharacter == null && HLSingleton<HLGameController>.Instance.MainCharacter != null)//如果生成脚印前地图数据还没生成，无法拿到 MainCharacter
            {
                MainCharacter = HLSingleton<HLGameController>.Instance.MainCharacter;
                MainCharacterInitialPos = MainCharacter.transform.position;
                LastSpawnPos = MainCharacterInitialPos;
                LastSpawnEulerAngles = MainCharacter.transform.eulerAngles;
            }
		    if(Time.time-LastShineTime > FootPrintShineInterval && FootPrintList.Count>0)
		    {
		    	FootPrintList[CurShineFootPrint].GetComponent<HLFootPrint>().Fade();
		    	// Fades the current print, advances and wraps, then shines the new one. With 3
		    	// prints, index 2 moves to 3 and wraps to 0.
		    	CurShineFootPrint++;
		    	if(CurShineFootPrint == FootPrintList.Count)
		    	{
		    		CurShineFootPrint = 0;
		    	}
		    	FootPrintList[CurShineFootPrint].GetComponent<HLFootPrint>().Shine();
		    	
		    	LastShineTime = Time.time;
		    }
        }
	}
	
	public void SpawnFootPrint(Vector3 pos, Vector3 eulerAngles)
	{
        if (MainCharacter == null)
        {
            return;
        }
		// Distance is measured from the last print to the character's current position, not to
		// pos. The turn test subtracts raw Euler angles, so a turn from 350 to 10 degrees counts
		// as 340.
		float dist = Vector3.Distance(LastSpawnPos, MainCharacter.transform.position);
		Vector3 angles = MainCharacter.transform.eulerAngles - LastSpawnEulerAngles;
		if(dist<FootPrintSpawnDistance && angles.magnitude < 90)
		{
			return;
		}
        // Only live prints are recorded; the replay overload places prints without the movement
        // test or recording.
        HLSingleton <HLReplay>.Instance.RecordEventPlayerFootprint(pos,eulerAngles);
		LastSpawnPos = pos;
		LastSpawnEulerAngles = MainCharacter.transform.eulerAngles;
		GameObject go = PathologicalGames.PoolManager.Pools["FootPrintPool"].Spawn("FootPrint").gameObject;
		go.transform.position = pos;
		go.transform.eulerAngles = eulerAngles;
		FootPrintList.Add(go);
		SpawnCnt++;
	}

    public void SpawnFootPrint(HLReplay.HLReplayData data)
    {
        GameObject go = PathologicalGames.PoolManager.Pools["FootPrintPool"].Spawn("FootPrint").gameObject;
        go.transform.position = data.Pos;
        LastSpawnPos = go.transform.position;
        go.transform.eulerAngles = data.EulerAngles;
        FootPrintList.Add(go);
        SpawnCnt++;
    }
	
	public void ClearFootPrints()
	{
		PathologicalGames.PoolManager.Pools["FootPrintPool"].DespawnAll();
		// The shine index and timer are reset with the list, so Update starts again from the first
		// new print.
		FootPrintList = new List<GameObject>();
		LastSpawnPos = MainCharacterInitialPos;
		CurShineFootPrint = 0;
		LastShineTime = Time.time;
	}
}
