using UnityEngine;

/// <summary>
/// Each marker adds its position to the spawn list in Awake, so markers must be in the scene before
/// spawning starts.
/// </summary>
public class EnemySpawnPos : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        HLSingleton<GameController>.Instance.spawnEnemyPos.Add(transform.position);
	}
}
