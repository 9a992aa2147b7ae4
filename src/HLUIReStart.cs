/*
 * Turns its own object into a button that starts CutSceneManager's cut scene when clicked.
 */
using UnityEngine;

public class HLUIReStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UIEventListener.Get(this.gameObject).onClick=OnClickRestartBtn;
	}
	
	void OnClickRestartBtn(GameObject go)
	{
		Singleton<CutSceneManager>.Instance.CutScene();
	}
}
