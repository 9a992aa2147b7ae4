/*
 * Each click flips the flag, so the first click shows DebugUI and the next hides it.
 */
using UnityEngine;

public class HLUIDebugSwitch : MonoBehaviour {
	public GameObject DebugUI;
	private bool DebugUIEnabled;
	public void OnClick() {
		DebugUIEnabled = !DebugUIEnabled;
		DebugUI.SetActive(DebugUIEnabled);
	}
}
