/*
 * Restart button: Start takes the UIButton on the same object, replacing any Inspector value, and
 * a click hands off to CutSceneManager.CutScene.
 */
using UnityEngine;

public class UIRestart : MonoBehaviour
{
	public UIButton restartBtn;

	private void Start()
	{
		this.restartBtn = base.GetComponent<UIButton>();
		UIEventListener.Get(this.restartBtn.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickRestartBtn);
	}

	private void Update()
	{
	}

	private void OnClickRestartBtn(GameObject go)
	{
		Singleton<CutSceneManager>.Instance.CutScene();
	}
}
