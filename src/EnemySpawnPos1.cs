/*
 * Registers this object's position as an enemy spawn point with GameController1 during Awake.
 */
using UnityEngine;

public class EnemySpawnPos1 : MonoBehaviour {

	void Awake () {
        HLSingleton<GameController1>.Instance.spawnEnemyPos.Add(transform.position);
	}
}
