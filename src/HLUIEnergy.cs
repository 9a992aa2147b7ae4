using UnityEngine;

/// <summary>
/// Writes the current energy to a Unity UI Text every frame.
/// </summary>
public class HLUIEnergy : MonoBehaviour {

	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        string EnergyAmount = HLSingleton<HLGameController>.Instance.CurEnergy.ToString();
        GetComponent<UnityEngine.UI.Text>().text = EnergyAmount;
	}
}
