/*
 * A confirmation box that shows a message and a price, then reports the player's choice through
 * one callback taking (accepted, this box's GameObject, whether a video was watched). Show must
 * run first to store that callback and the text; Start wires the Yes, No and Ad buttons, and each
 * path ends by invoking the stored callback. The Ad path is asynchronous: the box subscribes to
 * FyberManager's ad-finished event, and the answer arrives later in AdBtnCallBack, which
 * unsubscribes and hides the box.
 */
using System;
using UnityEngine;

public class SpriteMessageBox : MonoBehaviour
{
	[SerializeField]
	private UILabel contentLabel;

	[SerializeField]
	private GameObject yesNoRoot;

	[SerializeField]
	private GameObject yesBtn;

	[SerializeField]
	private GameObject NoBtn;

	[SerializeField]
	private GameObject AdBtn;

	[SerializeField]
	private UILabel priceLabel;

	[SerializeField]
	private UILabel label;

	private UILabel freeLabel;

	private Action<bool, GameObject, bool> resultDelegate;

	private void Awake()
	{
		// The label is cached here because OnEnable writes to it on every activation.
		this.freeLabel = this.AdBtn.transform.FindChild("Label").GetComponent<UILabel>();
		this.AdBtn.SetActive(false);
	}

	private void Start()
	{
		UIEventListener.Get(this.yesBtn).onClick = new UIEventListener.VoidDelegate(this.OnClickYes);
		UIEventListener.Get(this.NoBtn).onClick = new UIEventListener.VoidDelegate(this.OnClickNo);
		UIEventListener.Get(this.AdBtn).onClick = new UIEventListener.VoidDelegate(this.OnClickAdBtn);
	}

	private void OnEnable()
	{
		this.freeLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(183) + "[-]";
	}

	private void OnClickYes(GameObject go)
	{
		if (this.resultDelegate != null)
		{
			// Unlike No, Yes does not deactivate the box; the callback receives the box's
			// GameObject.
			this.resultDelegate(true, base.gameObject, false);
		}
	}

	private void OnClickNo(GameObject go)
	{
		// Deactivating before the callback means a callback that calls Show again is not undone
		// afterwards.
		base.gameObject.SetActive(false);
		if (this.resultDelegate != null)
		{
			this.resultDelegate(false, base.gameObject, false);
		}
	}

	private void OnClickAdBtn(GameObject go)
	{
		HLSingleton<FyberManager>.Instance.ShowVideo(true);
		HLSingleton<FyberManager>.Instance.OnAdFinishedDelegate += new Action<bool>(this.AdBtnCallBack);
	}

	private void AdBtnCallBack(bool b)
	{
		if (b)
		{
			if (this.resultDelegate != null)
			{
				this.resultDelegate(true, base.gameObject, true);
			}
		}
		else if (this.resultDelegate != null)
		{
			this.resultDelegate(false, base.gameObject, false);
		}
		// The handler is removed only here, so the subscription made in OnClickAdBtn lasts until
		// one ad result arrives, successful or not.
		HLSingleton<FyberManager>.Instance.OnAdFinishedDelegate -= new Action<bool>(this.AdBtnCallBack);
		base.gameObject.SetActive(false);
	}

	public void Show(string content, int price, Action<bool, GameObject, bool> resultCallBack)
	{
		base.gameObject.SetActive(true);
		this.contentLabel.text = "[b]" + content + "[-]";
		this.priceLabel.text = "[b]" + price + "[-]";
		this.yesNoRoot.SetActive(true);
		this.resultDelegate = resultCallBack;
	}
}
