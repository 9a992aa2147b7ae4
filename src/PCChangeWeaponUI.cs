/*
 * Keeps the weapon HUD in step with the player character. It subscribes to the character's shot,
 * ammo-gain and gun-gain events. It shows the AmmoSphere count and a bar filled to that count over
 * the current weapon's bulletLimit. It pulses the count label and the bar with scale tweens: each
 * pulse plays forward, then the finish handler reverses it and clears a flag that blocks
 * overlapping pulses. Update refreshes the current and second weapon icons at most every 0.1 s.
 */
using UnityEngine;


public class PCChangeWeaponUI : MonoBehaviour {
    UISprite gunIcon;
    UISprite gunIcon2;
    private float lastTime;
    public UISprite progress;
    public UILabel percent;

    HLCharBigDaddy bigDaddy;

    TweenScale tweenScale;
    bool isInScale;

    TweenScale sliderTweenScale;
    bool sliderInScale;

    void Awake() {
        gunIcon = transform.Find("GunIcon").GetComponent<UISprite>();
        gunIcon2 = transform.Find("GunIcon2").GetComponent<UISprite>();

        tweenScale = percent.GetComponent<TweenScale>();
        sliderTweenScale = progress.GetComponent<TweenScale>();
        gunIcon2.enabled = false;

        // Set replaces any existing finish delegates, so each tween ends up with this one handler.
        EventDelegate.Set(sliderTweenScale.onFinished, OnSliderTweenScaleFinish);
        bigDaddy = HLGameController.Instance.charBigDaddy;
        bigDaddy.shotDelegate += this.Shot;
        bigDaddy.GainAmmoDelegate += this.GainAmmo;
        // Picking up a gun refreshes the display the same way as picking up ammo.
        bigDaddy.GainGunDelegate += this.GainAmmo;
        EventDelegate.Set(tweenScale.onFinished, this.OnFinish);

        // The DefaultGun hides the count and shows a full bar; any other weapon shows the
        // AmmoSphere count.
        if (HLGameController.Instance.charBigDaddy.curWeapon is DefaultGun) {
            percent.gameObject.SetActive(false);
            progress.fillAmount = 1;
        }
        else {
            percent.gameObject.SetActive(true);
            percent.text = bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere].ToString();
            // Both values are cast to float so the ratio avoids integer division: 15 of 30 gives
            // 0.5, not 0.
            progress.fillAmount = (float)bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere] / (float)bigDaddy.curWeapon.bulletLimit;
        }
        
    }

    void Shot(int ammoNums) {
        percent.text = ammoNums.ToString();
        // At zero, the label turns red and pulses once, and isInScale stops a new pulse while one
        // is running. Any nonzero count cancels the pulse, turns the label white and snaps its
        // scale back to 1.
        if (ammoNums == 0) {
            percent.color = Color.red;
            if (isInScale) { return; }
            tweenScale.enabled = true;
            tweenScale.PlayForward();
            isInScale = true;
        }
        else {
            percent.color = Color.white;
            tweenScale.enabled = false;
            isInScale = false;
            percent.transform.localScale = Vector3.one;
        }

        if (HLGameController.Instance.charBigDaddy.curWeapon is DefaultGun) {
            progress.fillAmount = 1;
        }
        else {
            progress.fillAmount = (float)bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere] / (float)bigDaddy.curWeapon.bulletLimit;
        }


        // The bar pulses once per shot unless a bar pulse is still in progress.
        if (sliderInScale) { return; }
        sliderTweenScale.enabled = true;
        sliderTweenScale.PlayForward();
        sliderInScale = true;
    }

    void GainAmmo() {
        if (HLGameController.Instance.charBigDaddy.curWeapon is DefaultGun) {
            percent.gameObject.SetActive(false);
            progress.fillAmount = 1;
        }
        else {
            percent.gameObject.SetActive(true);
            progress.fillAmount = (float)bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere] / (float)bigDaddy.curWeapon.bulletLimit;
        }
        percent.color = Color.white;
        percent.text = bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere].ToString();
        if (isInScale) { return; }
        tweenScale.enabled = true;
        tweenScale.PlayForward();
        isInScale = true;

        progress.fillAmount = bigDaddy.curWeapon is DefaultGun ? 1 : (float)bigDaddy.ItemDict[HLItemController.HLItemID.AmmoSphere] / (float)bigDaddy.curWeapon.bulletLimit;
        if (sliderInScale) { return; }
        sliderTweenScale.enabled = true;
        sliderTweenScale.PlayForward();
        sliderInScale = true;
    }

    void OnFinish() {
        // Reaching the to scale starts the reverse half. Returning to the from scale ends the
        // pulse and lets the next one start.
        if (percent.transform.localScale == tweenScale.to) {
            tweenScale.PlayReverse();
        }
        else if (percent.transform.localScale == tweenScale.from) {
            tweenScale.enabled = false;
            isInScale = false;
        }
    }

    void OnSliderTweenScaleFinish() {
        if (sliderTweenScale.transform.localScale == sliderTweenScale.to) {
            sliderTweenScale.PlayReverse();
        }
        else if (sliderTweenScale.transform.localScale == sliderTweenScale.from) {
            sliderTweenScale.enabled = false;
            sliderInScale = false;
        }
    }


    void Update() {
        // The icons are rebuilt at most every 0.1 s, and only during the BigDaddyNormal stage.
        if (HLGameController.Instance.Stage == HLGameController.HLGameStage.BigDaddyNormal && Time.time - lastTime > 0.1f) {
            lastTime = Time.time;
            SetGunIcon();
        }
        
    }

    void SetGunIcon() {
        string curIcon = HLGameController.Instance.charBigDaddy.curWeapon.icon;//获取icon
        gunIcon.enabled = true;
        gunIcon.spriteName = curIcon;
        gunIcon.MakePixelPerfect();

        // With a second weapon id of 0, the second icon is hidden; otherwise it shows that
        // weapon's icon at 60% alpha.
        if (HLGameController.Instance.charBigDaddy.secondWeapon.id != 0) {
            string nextIcon = HLGameController.Instance.charBigDaddy.secondWeapon.icon;
            gunIcon2.enabled = true;
            gunIcon2.spriteName = nextIcon;
            gunIcon2.MakePixelPerfect();
            gunIcon2.alpha = 0.6f;
        }
        else {
            gunIcon2.enabled = false;
        }
    }
}
