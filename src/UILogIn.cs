/*
 * Runs the main menu. It wires the buttons, keeps the coin label in step with GameDataManager, and
 * shows or hides groups of buttons as sub-panels open and close. The leaderboard cup and the
 * free-coins button work only on iPhone, while Android checks the native activity for a pending
 * payment result at start and credits coins in PayCallBack. The static hasPlayLogInAnimation
 * enables DelayActive only on the first Awake in a run; later loads enable PlayAnimation instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILogIn : MonoBehaviour
{
	public GameObject startButton;

	public GameObject abilityShop;

	public GameObject settingButton;

	public GameObject shopButton;

	public GameObject stageButton;

	public GameObject selectStageUI;

	public UIButton closeStageUI;

	public GameObject settingUI;

	public UILabel goldLabel;

	private GameObject goldObj;

	public PlayAnimation playAnimation;

	public DelayActive delayActive;

	public static bool hasPlayLogInAnimation = false;

	public GameObject goldBG;

	public GameObject RMBShop;

	public GameObject ItemBG;

	public GameObject btnCup;

	public GameObject btnPic;

	public GameObject freeCoins;

	private UILabel freeLabel;

	private void Awake()
	{
		if (UILogIn.hasPlayLogInAnimation)
		{
			this.playAnimation.enabled = true;
			this.delayActive.enabled = false;
		}
		else
		{
			this.playAnimation.enabled = false;
			this.delayActive.enabled = true;
		}
		UILogIn.hasPlayLogInAnimation = true;
		this.goldObj = this.goldLabel.transform.parent.gameObject;
		if (this.freeCoins != null)
		{
			this.freeLabel = this.freeCoins.transform.FindChild("Label").GetComponent<UILabel>();
		}
	}

	private void Start()
	{
		UIEventListener.Get(this.startButton).onClick = new UIEventListener.VoidDelegate(this.OnClickStartBtn);
		UIEventListener.Get(this.ItemBG).onClick = new UIEventListener.VoidDelegate(this.OnClickShopBtn);
		UIEventListener.Get(this.stageButton).onClick = new UIEventListener.VoidDelegate(this.OnClickStageBtn);
		UIEventListener.Get(this.settingButton).onClick = new UIEventListener.VoidDelegate(this.OnClickSettingBtn);
		UIEventListener.Get(this.closeStageUI.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseStageBtn);
		this.UpdateGoldLabel();
		// Subscribed here and removed in OnDestroy, so coin changes refresh the label while the
		// menu exists.
		Singleton<GameDataManager>.Instance.playerCoinDelegate += new Action(this.UpdateGoldLabel);
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// On other platforms the cup stays in the hierarchy but can neither be seen nor
			// clicked.
			this.btnCup.GetComponent<UISprite>().enabled = false;
			this.btnCup.GetComponent<BoxCollider>().enabled = false;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			UIEventListener.Get(this.btnCup).onClick = new UIEventListener.VoidDelegate(this.OnClickCup);
		}
		// On platforms that are neither Android nor iPhone, the free-coins button keeps its
		// components but gets no click handler.
		if (Application.platform == RuntimePlatform.Android)
		{
			this.freeCoins.GetComponentInChildren<UISprite>().enabled = false;
			this.freeCoins.GetComponentInChildren<UILabel>().enabled = false;
			this.freeCoins.GetComponentInChildren<BoxCollider>().enabled = false;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			UIEventListener.Get(this.freeCoins).onClick = new UIEventListener.VoidDelegate(this.OnClickFreeCoins);
			HLSingleton<FyberManager>.Instance.OnAdFinishedDelegate += new Action<bool>(this.OnAdFinished);
		}
		this.goldBG.SetActive(false);
		// The gold background is hidden, and its PCWinGold sibling is shown in its place.
		this.goldBG.transform.parent.FindChild("PCWinGold").gameObject.SetActive(true);
		// Returning to the menu resets the loading screen's stored progress, so the next load
		// plays the head animation directly.
		UILoadingProgress.Restart();
		this.CheckChargeInfo();
	}

	private void OnEnable()
	{
		if (this.freeCoins != null && this.freeCoins.activeSelf)
		{
			// When GetCDTimeSpanString returns null, the localized string is shown instead.
			string freeText = HLSingleton<FyberManager>.Instance.GetCDTimeSpanString();
			if (freeText == null)
			{
				freeText = Singleton<LanguageManager>.Instance.GetLanguageString(184);
			}
			this.freeLabel.text = "[b]" + freeText + "[-]";
		}
	}

	private void OnClickFreeCoins(GameObject obj)
	{
		HLSingleton<FyberManager>.Instance.ShowVideo(false);
	}

	private void OnAdFinished(bool b)
	{
		if (b)
		{
			string freeText = HLSingleton<FyberManager>.Instance.GetCDTimeSpanString();
			if (freeText == null)
			{
				freeText = Singleton<LanguageManager>.Instance.GetLanguageString(184);
			}
			this.freeLabel.text = "[b]" + freeText + "[-]";
		}
	}

	private void OnDestroy()
	{
		Singleton<GameDataManager>.Instance.playerCoinDelegate -= new Action(this.UpdateGoldLabel);
	}

	/// <summary>
	/// true shows the menu buttons and the gold group. false hides the buttons, and hides the gold
	/// group only when isHideGold is true, so a shop panel can keep the coin count visible.
	/// freeCoins is toggled only on iPhone.
	/// </summary>
	public void HideBtns(bool active, bool isHideGold = true)
	{
		this.startButton.SetActive(active);
		this.settingButton.SetActive(active);
		this.stageButton.SetActive(active);
		this.ItemBG.SetActive(active);
		this.btnCup.SetActive(active);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			this.freeCoins.SetActive(active);
		}
		if (!active)
		{
			if (isHideGold)
			{
				this.goldBG.transform.parent.gameObject.SetActive(false);
			}
		}
		else
		{
			this.goldBG.transform.parent.gameObject.SetActive(true);
		}
	}

	private void OnClickCup(GameObject go)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Singleton<GameCenterManager>.Instance.ShowLeaderboard();
		}
	}

	private void OnClickGoldBg(GameObject go)
	{
		// Toggles the purchase shop. On close, the buttons come back only if the ability shop is
		// not also open, and isInBuying is cleared.
		this.RMBShop.gameObject.SetActive(!this.RMBShop.activeSelf);
		if (this.RMBShop.activeSelf)
		{
			this.HideBtns(false, false);
		}
		else
		{
			if (!this.abilityShop.activeSelf)
			{
				this.HideBtns(true, false);
			}
			Singleton<MyIAPManager>.Instance.isInBuying = false;
		}
	}

	private void OnClickStartBtn(GameObject go)
	{
		// At tutorial progress 1 the Scenario scene loads directly; otherwise CutSceneManager
		// handles the transition.
		if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 1)
		{
			SceneManager.LoadScene("Scenario");
		}
		else
		{
			Singleton<CutSceneManager>.Instance.CutScene();
		}
	}

	private void OnClickShopBtn(GameObject go)
	{
		this.abilityShop.SetActive(true);
		this.HideBtns(false, false);
	}

	private void OnClickStageBtn(GameObject go)
	{
		this.selectStageUI.SetActive(true);
		this.HideBtns(false, true);
		this.goldBG.transform.parent.gameObject.SetActive(false);
	}

	private void OnClickSettingBtn(GameObject go)
	{
		this.settingUI.SetActive(true);
		this.HideBtns(false, true);
		this.goldBG.transform.parent.gameObject.SetActive(false);
	}

	private void OnClickCloseStageBtn(GameObject go)
	{
		this.selectStageUI.SetActive(false);
		this.HideBtns(true, true);
	}

	public void UpdateGoldLabel()
	{
		this.goldLabel.text = "[b]" + Singleton<GameDataManager>.Instance.PlayerCoin + " [-]";
	}

	/// <summary>
	/// Acts only on Android. A "successed" result with a nonzero ChargeId credits RMB_Gold[ChargeId
	/// - 1], so ChargeId is 1-based: ChargeId 2 reads entry 1. Success with ChargeId 0 returns
	/// early and skips the reset and the native notice. Any other result still clears the charge
	/// and reports payFinished to the native activity.
	/// </summary>
	public void PayCallBack(string result)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Debug.Log("Pay CallBack successed!!!");
			if (result.Equals("successed"))
			{
				if (Singleton<GameDataManager>.Instance.ChargeId == 0)
				{
					return;
				}
				Singleton<GameDataManager>.Instance.PlayerCoin += Singleton<TableDataManager>.Instance.GetGameData.RMB_Gold[Singleton<GameDataManager>.Instance.ChargeId - 1];
				Debug.Log("pay successed!!!");
			}
			else
			{
				Debug.Log("pay failed!!!");
			}
			Singleton<GameDataManager>.Instance.ChargeId = 0;
			Singleton<GameDataManager>.Instance.billInfo = null;
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.telterio.meet.UnityPlayerNativeActivity");
			AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("nActivity");
			androidJavaObject.Call("setPayResultInfo", new object[]
			{
				"payFinished"
			});
			Singleton<MyIAPManager>.Instance.isInBuying = false;
		}
	}

	/// <summary>
	/// Reads the stored result from the native activity first, then passes it to PayCallBack only
	/// while a charge is pending, so an unsettled charge is settled at the next menu start.
	/// </summary>
	public void CheckChargeInfo()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.telterio.meet.UnityPlayerNativeActivity");
			AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("nActivity");
			string result = androidJavaObject.Call<string>("getPayResultInfo", new object[0]);
			if (Singleton<GameDataManager>.Instance.ChargeId != 0)
			{
				this.PayCallBack(result);
			}
		}
	}
}
