/*
 * Shows the ammo count and a fill slider on the attack button for the big daddy character. The
 * text and the slider pulse with TweenScale when ammo changes. Shot and GainAmmo are hooked to the
 * character's delegates here. Each tween plays forward, and its finish handler plays it back and
 * then disables it. isInScale and sliderInScale stop a pulse from restarting while one is running.
 * With DefaultGun both the text and the slider are hidden. Holding the button sets the main
 * character's IsAttacked.
 */
using UnityEngine;

public class HLUINormalActionButton : MonoBehaviour
{
    private UILabel _text;
    private HLAutoAim autoAim;
    private UISprite slider;
    private HLCharBigDaddy bigDaddy;
    private TweenScale tweenScale;
    private bool isInScale;
    private TweenScale sliderTweenScale;
    private bool sliderInScale;

    void Awake()
    {
        _text = transform.FindChild("Text").GetComponent<UILabel>();
        tweenScale = _text.GetComponent<TweenScale>();
        autoAim = HLSingleton<HLGameController>.Instance.MainCharacter.GetComponentInChildren<HLAutoAim>();
        UIEventListener.Get(gameObject).onPress = OnPointerPress;
        slider = transform.FindChild("ItemDropTips").FindChild("Slider").GetComponent<UISprite>();
        sliderTweenScale = slider.GetComponent<TweenScale>();
        EventDelegate.Set(sliderTweenScale.onFinished, OnSliderTweenScaleFinish);
        bigDaddy = HLSingleton<HLGameController>.Instance.charBigDaddy;
        bigDaddy.shotDelegate += Shot;
        bigDaddy.GainAmmoDelegate += GainAmmo;
        // A new gun also goes through GainAmmo, so a weapon change updates visibility and the
        // count.
        bigDaddy.GainGunDelegate += GainAmmo;
        EventDelegate.Set(tweenScale.onFinished, OnFinish);
        if (HLSingleton<HLGameController>.Instance.charBigDaddy.curWeapon is DefaultGun)
        {
            _text.gameObject.SetActive(false);
            slider.gameObject.SetActive(false);
        }
        else
        {
            _text.gameObject.SetActive(true);
            slider.gameObject.SetActive(true);
            _text.text = bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere].ToString();
            // The fill is the AmmoSphere count over bulletLimit, so 6 of 20 gives 0.3.
            slider.fillAmount = bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere] * 1.0f / bigDaddy.curWeapon.bulletLimit;
        }
    }

    void Shot(int ammoNums)
    {
        _text.text = ammoNums.ToString();
        // At zero ammo the count turns red and pulses. Any other count resets it to white at
        // normal scale, which cuts off a pulse that is running.
        if (ammoNums == 0)
        {
            _text.color = Color.red;
            if (isInScale)
            {
                // This return while the text is pulsing also skips the slider update below.
                return;
            }
            tweenScale.enabled = true;
            tweenScale.PlayForward();
            isInScale = true;
        }
        else
        {
            _text.color = Color.white;
            tweenScale.enabled = false;
            isInScale = false;
            _text.transform.localScale = Vector3.one;
        }
        slider.fillAmount = bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere] * 1.0f / bigDaddy.curWeapon.bulletLimit;
        if (sliderInScale)
        {
            return;
        }
        sliderTweenScale.enabled = true;
        sliderTweenScale.PlayForward();
        sliderInScale = true;
    }

    void GainAmmo()
    {
        if (HLSingleton<HLGameController>.Instance.charBigDaddy.curWeapon is DefaultGun)
        {
            _text.gameObject.SetActive(false);
            slider.gameObject.SetActive(false);
        }
        else
        {
            _text.gameObject.SetActive(true);
            slider.gameObject.SetActive(true);
        }
        _text.color = Color.white;
        _text.text = bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere].ToString();
        // As in Shot, returning here while the text pulses skips the fill update and the slider
        // pulse.
        if (isInScale)
        {
            return;
        }
        tweenScale.enabled = true;
        tweenScale.PlayForward();
        isInScale = true;
        slider.fillAmount = bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere] * 1.0f / bigDaddy.curWeapon.bulletLimit;
        if (sliderInScale)
        {
            return;
        }
        sliderTweenScale.enabled = true;
        sliderTweenScale.PlayForward();
        sliderInScale = true;
    }

    void OnFinish()
    {
        // The tween finishes at each end. At `to` it reverses; at `from` it stops and clears the
        // flag so the next change can pulse again.
        if (_text.transform.localScale == tweenScale.to)
        {
            tweenScale.PlayReverse();
        }
        else if (_text.transform.localScale == tweenScale.from)
        {
            tweenScale.enabled = false;
            isInScale = false;
        }
    }

    void OnSliderTweenScaleFinish()
    {
        if (sliderTweenScale.transform.localScale == sliderTweenScale.to)
        {
            sliderTweenScale.PlayReverse();
        }
        else if (sliderTweenScale.transform.localScale == sliderTweenScale.from)
        {
            sliderTweenScale.enabled = false;
            sliderInScale = false;
        }
    }
    void OnPointerPress(GameObject go, bool state)
    {
        // IsAttacked follows the press state: true while held, false on release.
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().IsAttacked = state;
    }
}
