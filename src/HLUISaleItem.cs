/*
 * Drives one shop tile for a consumable item: it shows the price, tints it when the player cannot
 * afford it, and on a short tap spends coins through HLUIItemShop.BuyItem. Holding the tile for
 * more than half a second shows a description tip instead, and the press timing recorded in
 * OnPressed decides whether the following click counts as a purchase.
 */
using UnityEngine;

public class HLUISaleItem : MonoBehaviour {

	public GameObject price;
	public UILabel priceLabel;
	public GameObject alreadyBought;
	public UISprite icon;

	private bool isBought; 

	private ShopData.ShopItemData itemData;

	public Tips tip;

	void Awake () {
		UIEventListener.Get (gameObject).onClick = OnClicked;
		UIEventListener.Get (gameObject).onPress = OnPressed;
	}

	public void UpdateUI(ShopData.ShopItemData data) { 
		itemData = data; 
		icon.spriteName = itemData.icon;
		priceLabel.text = "[b]" + itemData.price + "[-]";
		// Red marks a price above the player's current coins.
		if (Singleton<GameDataManager>.Instance.PlayerCoin < itemData.price) {
			priceLabel.color = new Color32 (255, 0, 0, 255);
		} else {
			priceLabel.color = new Color32 (255, 255, 255, 255);
		}
		price.SetActive (!isBought);
		alreadyBought.SetActive (isBought);
	}

	private void OnClicked (GameObject go) {
		// A click counts only after a short press: pressing at 10.0 s and releasing at 10.7 s
		// leaves endPressTime at 0.7, so the click is ignored.
		if (!isPressed && endPressTime < 0.5f) {
			if (isBought) {
				return;
			}
			
			if (Singleton<GameDataManager>.Instance.PlayerCoin < itemData.price) {
				HLSingleton<ScreenUITip>.Instance.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(146)+"[-]");
				return;
			} 
			if (HLSingleton<HLUIItemShop>.Instance.BuyItem ((HLItemController.HLItemID)itemData.itemId, itemData.max_num)) {
				isBought = true;
				price.SetActive (!isBought);
				alreadyBought.SetActive (isBought);
				// Coins are deducted only after BuyItem reports success, so a refused purchase
				// costs nothing.
				Singleton<GameDataManager>.Instance.PlayerCoin -= itemData.price;
				HLSingleton<HLGameUI>.Instance.UpdateGoldLabel ();
				TDGAItem.OnPurchase ("ItemNameID:" + itemData.nameID, 1, itemData.price);
			}

		}
	}

	private float endPressTime;
	private bool isPressed;
	private float startPressTime = -1;

	private void OnPressed(GameObject go, bool state) {
		isPressed = state;
		if (state) {
			if (startPressTime < 0) {
				startPressTime = Time.time;
			}
		} else {
			endPressTime = Time.time - startPressTime;
			startPressTime = -1;
			tip.Hide ();
		}
	}

	// Update is called once per frame
	void Update () {
		if (isPressed) {
			if (startPressTime > 0 && Time.time - startPressTime > 0.5f) {
				tip.Show (transform.position, "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(itemData.desID)+"[-]");		
			}
		}
	}
}
