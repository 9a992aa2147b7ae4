using UnityEngine;

/// <summary>
/// Empty placeholder behaviour for the main character UI.
/// </summary>
public class HLUICharacter : MonoBehaviour {

	// Use this for initialization
    /// <summary>
    /// 主角ui
    /// </summary>
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
