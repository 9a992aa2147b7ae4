/*
 * Drives a weapon-switch button. Clicking asks the big daddy character to change weapon. While the
 * game is in the BigDaddyNormal stage, the button refreshes its two gun icons from the current and
 * second weapon, at most about ten times a second.
 */
using UnityEngine;

public class ChangeWeaponBtn : MonoBehaviour {

    
    UISprite gunIcon;
    UISprite gunIcon2;

    float lastTime;
    
	void Awake () {
        gunIcon = transform.Find("GunIcon").GetComponent<UISprite>();
        gunIcon2 = transform.Find("GunIcon2").GetComponent<UISprite>();
        gunIcon2.enabled = false;

		UIEventListener listener = UIEventListener.Get (gameObject);
		listener.onClick = OnClicked;
	}

	void OnClicked(GameObject go) 
	{
		HLSingleton<HLGameController>.Instance.BigDaddy.GetComponent<HLCharBigDaddy>().ChangeWeapon();
	}

    void Update()
    {
        if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.BigDaddyNormal)
        {
            // Throttles the refresh to once per 0.1 s of game time; lastTime starts at 0, so the
            // first refresh happens once Time.time passes 0.1.
            if (Time.time - lastTime > 0.1f)
            {
                lastTime = Time.time;
                SetGunIcon();
            }
        }
    }

    void SetGunIcon()
    {
        string icon = HLSingleton<HLGameController>.Instance.charBigDaddy.curWeapon.icon;
        gunIcon.enabled = true;
        gunIcon.spriteName = icon;
        gunIcon.MakePixelPerfect();

        // A second weapon with id 0 hides the second icon; any other id shows it dimmed to 60%
        // alpha.
        if (HLSingleton<HLGameController>.Instance.charBigDaddy.secondWeapon.id != 0)
        {
            string icon2 = HLSingleton<HLGameController>.Instance.charBigDaddy.secondWeapon.icon;
            gunIcon2.enabled = true;
            gunIcon2.spriteName = icon2;
            gunIcon2.MakePixelPerfect();
            gunIcon2.alpha = 0.6f;
        }
        else
        {
            gunIcon2.enabled = false;
        }
    }
}
