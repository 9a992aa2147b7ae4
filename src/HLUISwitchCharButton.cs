using UnityEngine;

/// <summary>
/// Character switch button; the label shows the remaining cooldown in whole seconds and is empty
/// when ready.
/// </summary>
public class HLUISwitchCharButton : MonoBehaviour {
	UnityEngine.UI.Text _UIText;
	// Use this for initialization
	void Awake () {
		_UIText = transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>();
	}

	// Use this for user event
	public void OnClick() {
		HLSingleton<HLGameController>.Instance.SwitchChar(false);
	}

	// Update is called once per frame
	void Update () {
		string text = string.Empty;
		if (HLSingleton<HLGameController>.Instance.CharacterSwitchCDLeft > 0) {
			// The cast truncates, so 0.4 s left shows "0" rather than going blank.
			text += ((int)HLSingleton<HLGameController>.Instance.CharacterSwitchCDLeft).ToString();
		}
		_UIText.text = text;
	}
}
