/*
 * A stamina bar that follows the stamina percentage of the LittleGirl object's CharLittleGirl_3. A
 * windmill icon moves and spins with the fill. The bar shows whenever stamina is below full and
 * hides after a full bar has lasted _AutoHideTime seconds. Each physics step, the object copies
 * the girl's active state.
 */
using UnityEngine;

public class UIStamina_3 : MonoBehaviour {

    public CharLittleGirl_3 _TrackTarget;
	public float _AutoHideTime;
	float _AutoHideCount;
    public UnityEngine.UI.Image _Slider;
    public GameObject _SliderBg;
	UnityEngine.UI.Image windMill;
	float rotationZ;

	// Use this for initialization
	void Start ()
	{
        _TrackTarget = GameObject.Find("LittleGirl").GetComponent<CharLittleGirl_3>();
        GameObject icon = _SliderBg.transform.FindChild("Icon").gameObject;
        windMill = icon.transform.GetComponent<UnityEngine.UI.Image>();

		Hide();

	}

	// Update is called once per frame
	void Update () 
    {
        if (_TrackTarget == null)
        {
            return;
        }

        _Slider.fillAmount = _TrackTarget.StaminaPercentage;
		// At fill 1 the icon sits at x 0 with no rotation; at 0.5 it moves to x -140 and turns
		// 1800 degrees, ten full turns over the whole bar.
		windMill.rectTransform.localPosition = new Vector3(280 * (_Slider.fillAmount - 1) , 0, 0);
		windMill.rectTransform.localEulerAngles = new Vector3 (0, 0, -360 * (_Slider.fillAmount - 1) * 10);

		// Approximately tolerates float error at full; any lower fill resets the hide timer and
		// shows the bar.
		if (Mathf.Approximately(_Slider.fillAmount, 1f))
		{
			_AutoHideCount += Time.deltaTime;
		}
		else
		{
			_AutoHideCount = 0;
			Show ();
		}

		if (_AutoHideCount > _AutoHideTime) {
			Hide ();
		}
	}

	void Hide()
	{
		_Slider.gameObject.SetActive (false);
		_SliderBg.gameObject.SetActive (false);
	}

	void Show()
	{
		_SliderBg.gameObject.SetActive (true);
		_Slider.gameObject.SetActive (true);
	}

	void FixedUpdate()
	{
        gameObject.SetActive(_TrackTarget.gameObject.activeSelf);
		
	}


}
