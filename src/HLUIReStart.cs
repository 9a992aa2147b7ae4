using UnityEngine;

public class HLUIReStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UIEventListener.Get(this.gameObject).onClick=OnClickStartBtn;
	}
	
	void OnClickStartBtn(GameObject go)
	{
		// Restarting goes through the cut-scene manager's transition instead of loading a level
		// here.
		Singleton<CutSceneManager>.Instance.CutScene();
	}
}
