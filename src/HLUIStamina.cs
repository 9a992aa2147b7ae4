/*
 * Shows the little girl's stamina as a fill bar with a spinning windmill icon riding its end, and
 * hides both after stamina has stayed full for longer than _AutoHideTime seconds.
 */
using UnityEngine;

public class HLUIStamina : MonoBehaviour {
	public HLCharLittleGirl _TrackTarget;
	public float _AutoHideTime;
	private float _AutoHideCount;

	private UISprite _Slider;
	private UISprite windMill;

	float rotationZ;
	float rotateSpeed = 500;

	// Use this for initialization
	void Start () {
		_TrackTarget = HLSingleton<HLGameController>.Instance.LittleGirl.GetComponent<HLCharLittleGirl>();
		_Slider = transform.FindChild("Slider").GetComponent<UISprite>();
		windMill = transform.FindChild ("StaminaIcon").GetComponent<UISprite> ();
		Hide();
	}
	
	// Update is called once per frame
	void Update () {
		if (_TrackTarget == null) {
			return;
		}
		_Slider.fillAmount = _TrackTarget.StaminaPercentage;
		// Maps the fill to the icon's x position on a 280-unit bar centred on zero: full gives
		// 140, empty gives -140 and half gives 0.
		windMill.transform.localPosition = new Vector3 (280 * (_Slider.fillAmount - 1) + 140, 0, 0);
		windMill.transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);

		if (Mathf.Approximately (_Slider.fillAmount, 1)) {
			_AutoHideCount += Time.deltaTime;
		} else {
			// Any drop below full resets the hide timer and shows the bar again.
			_AutoHideCount = 0;
			Show ();
		}

		if (_AutoHideCount > _AutoHideTime) {
			Hide ();
		}
	}

	private void Hide() {
		_Slider.gameObject.SetActive (false);
		windMill.gameObject.SetActive (false);
	}

	private void Show() {
		windMill.gameObject.SetActive (true);
		_Slider.gameObject.SetActive (true);
	}
}
