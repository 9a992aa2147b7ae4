/*
 * When the little girl first enters its trigger, spawns _SpawnCnt traps on the ground plane around
 * her and triggers each one. It then places a trap wall, scaled to the radius, at her position and
 * destroys itself.
 */
using UnityEngine;

public class HLTT : MonoBehaviour {

	public GameObject _TrapPrefab;
	public GameObject _TrapWallPrefab;
	public int _SpawnCnt;
	public float _SpawnRadius;
	
	bool _Triggered;
	
	void OnTriggerEnter(Collider other)
	{
		if(_Triggered || other.GetComponent<HLCharLittleGirl>() == null)
			return;
		
		
		Vector3 pos = other.transform.position;
		pos.y = 0;
		for(int i = 0; i < _SpawnCnt; ++i)
		{
			GameObject trap = (GameObject)Instantiate(_TrapPrefab);
			
			int degrees = Random.Range(0, 360);
			
			// randomly between 0~0.5*R | 0.5*R~0.9*R
			float delt;
			// Integer division splits the traps; with _SpawnCnt 5, indices 0 and 1 land within
			// half the radius and 2 to 4 between 0.5 and 0.9 of it.
			if(i < _SpawnCnt / 2)
			{
				delt = Random.Range(0, _SpawnRadius / 2);	
			}
			else
			{
				delt = Random.Range(_SpawnRadius/2, _SpawnRadius*0.9f);
			}
			
			Vector3 direction = new Vector3(delt, 0, 0);
			direction = Quaternion.AngleAxis((float)degrees, Vector3.up) * direction;
			Vector3 trapPos = pos;
			trapPos += direction;
			
			trap.transform.position = trapPos;
			
			trap.GetComponent<HLTI>().Trigger();
			
		}
		
		GameObject trapWall = (GameObject)Instantiate(_TrapWallPrefab);
		trapWall.transform.position = pos;
		Vector3 trapWallScale = trapWall.transform.localScale;
		// Wall x and z scale are both 0.7 of the radius, e.g. a radius of 10 gives 7.
		trapWallScale.x = _SpawnRadius * 0.7f;
		trapWallScale.z = trapWallScale.x;
		trapWall.transform.localScale = trapWallScale;
		
		_Triggered = true;
		
		Destroy(this.gameObject);
	}
}
