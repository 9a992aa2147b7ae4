/*
 * Stamina bar that mirrors the player's StaminaPercentage each frame and moves and spins the
 * windmill icon with it. It hides after staying full for longer than _AutoHideTime seconds; any
 * drop below full resets that timer and shows it again.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIStamina : MonoBehaviour
{
    public CharLittleGirl _TrackTarget;
    public float _AutoHideTime;
    float _AutoHideCount;

    public Image _Slider;
    public GameObject _SliderBg;

    Image windMill;

    float rotationZ;

    void Start()
    {
        _TrackTarget = GameObject.Find("LittleGirl").GetComponent<CharLittleGirl>();
        GameObject icon = _SliderBg.transform.FindChild("Icon").gameObject;
        windMill = icon.transform.GetComponent<Image>();
        Hide();
    }

    void Update()
    {
        if (_TrackTarget == null)
            return;
        _Slider.fillAmount = _TrackTarget.StaminaPercentage;

        // The icon slides left from the full end and spins ten turns across the range: at fill 0.5
        // it sits at x = -140, rotated 1800 degrees.
        windMill.rectTransform.localPosition = new Vector3(280 * (_Slider.fillAmount - 1), 0, 0);
        windMill.rectTransform.localEulerAngles = new Vector3(0, 0, -360 * (_Slider.fillAmount - 1) * 10);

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
        // Keeps this object's active state in step with the player's own.
        gameObject.SetActive(_TrackTarget.gameObject.activeSelf);
    }
}
