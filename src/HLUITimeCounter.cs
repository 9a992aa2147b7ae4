/*
 * Shows a two-digit countdown: the round time left, rounded up, before defence starts, and then
 * the defence time, truncated.
 */
using UnityEngine;
using UnityEngine.UI;


public class HLUITimeCounter : MonoBehaviour {
	Text _Text;
    float leftTime;
	// Use this for initialization
	void Awake () {
		_Text = GetComponent<Text>();

	}
	
	// Update is called once per frame
	void Update () {	

        if (HLSingleton<HLGameController>.Instance.DefendBegan == false)
        {
            // Ceil makes 4.2 seconds show as 05.
            _Text.text = string.Format("{0:D2}", (int)Mathf.Ceil(HLSingleton<HLDayNightController>.Instance._RoundTimeLeft));
        }
        else
        {
          _Text.text = string.Format("{0:D2}", (int)HLSingleton<HLGameController>.Instance.DefenceTime);
       }
	}
}
