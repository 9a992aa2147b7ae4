/*
 * Shows the little girl's stamina as a filled bar with a windmill icon that slides and spins as
 * stamina drops. The bar hides itself after staying full for _AutoHideTime seconds, and it
 * reappears whenever stamina is below full.
 */
using UnityEngine;

public class UIStamina_2 : MonoBehaviour
{
    public CharLittleGirl_2 _TrackTarget;
    public float _AutoHideTime;
    float _AutoHideCount;

    public UnityEngine.UI.Image _Slider;
	public GameObject _SliderBg;

    UnityEngine.UI.Image windMill;
    float rotationZ;
    
	void Start ()
    {
        // Requires an object named LittleGirl and an Icon child under _SliderBg.
        _TrackTarget = GameObject.Find("LittleGirl").GetComponent<CharLittleGirl_2>();
        GameObject icon = _SliderBg.transform.FindChild("Icon").gameObject;
        windMill = icon.transform.GetComponent<UnityEngine.UI.Image>();
        Hide();
	}

    void Update()
    {
        if (_TrackTarget == null)
        {
            return;
        }

        _Slider.fillAmount = _TrackTarget.StaminaPercentage;
        // As stamina drops the icon slides up to 280 units left and spins ten full turns: a fill
        // of 0.5 gives x = -140 and 1800 degrees.
        windMill.rectTransform.localPosition = new Vector3((1 - _Slider.fillAmount) * (-280), 0, 0);
        windMill.rectTransform.localEulerAngles = new Vector3(0, 0, 360 * (1 - _Slider.fillAmount) * 10);

        // Approximately avoids a float equality test; any non-full value resets the timer and
        // shows the bar.
        if (Mathf.Approximately(_Slider.fillAmount, 1))
        {
            _AutoHideCount += Time.deltaTime;
        }
        else
        {
            _AutoHideCount = 0;
            Show();
        }

        if (_AutoHideCount > _AutoHideTime)
        {
            Hide();
        }
    }

    void Hide()
    {
        _Slider.gameObject.SetActive(false);
		_SliderBg.gameObject.SetActive(false);
    }

    void Show()
    {
		_SliderBg.gameObject.SetActive(true);
        _Slider.gameObject.SetActive(true);
    }

 
    void FixedUpdate()
    {
      // This object's active state follows the tracked girl's own active flag.
      gameObject.SetActive(_TrackTarget.gameObject.activeSelf);
    }
}
