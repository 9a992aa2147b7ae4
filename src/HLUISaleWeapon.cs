/*
 * Drives one shop tile for equipment, which is in one of three states read from ShopDataManager:
 * not bought, bought but not equipped, or equipped. UpdateUI refreshes those flags and the price
 * display. A short tap asks for purchase confirmation through a yes/no MessageBox when the player
 * has enough coins, equips an owned item, or does nothing if the item is already equipped. The
 * confirmation answer arrives in MessageResult, which makes the purchase. Press timing and the
 * long-press description tip work as in the consumable shop tile.
 */
using UnityEngine;

public class HLUISaleWeapon : MonoBehaviour {
	public GameObject price;
	public UILabel priceLabel;
	public UISprite icon;
	public GameObject check;
	public GameObject lockObj;
	public UILabel lockLabel;

	private bool alreadyEquipped;
	private bool alreadyBought;

	public Color32 baseColor  = new Color32 (255, 255, 255, 255);
	public Color32 normalColor = new Color32 (255, 255, 255, 255);
	private ShopData.ShopItemData itemData;

	public Tips tip;
	void Awake () {
		// Child objects are looked up by name, overwriting any references assigned in the
		// inspector; the prefab must contain Price/Label, Icon, Check and Lock/Label.
		price = transform.Find ("Price").gameObject;
		priceLabel = price.transform.Find ("Label").GetComponent<UILabel>();
		icon = transform.Find ("Icon").GetComponent<UISprite>();
		check = transform.Find ("Check").gameObject;
		lockObj = transform.Find ("Lock").gameObject;
		lockLabel = lockObj.transform.Find ("Label").GetComponent<UILabel>();
		UIEventListener.Get (gameObject).onClick = OnClicked;
		UIEventListener.Get (gameObject).onPress = OnPressed;
	}

	public void UpdateUI(ShopData.ShopItemData data) { 
		itemData = data; 
		icon.spriteName = itemData.icon;
		priceLabel.text = "[b]" + itemData.price + "[-]";
		// normalColor is used for an unaffordable price and baseColor for an affordable one.
		if (Singleton<GameDataManager>.Instance.PlayerCoin < itemData.price) {
			priceLabel.color = normalColor;
		} else {
			priceLabel.color = baseColor;
		}

		alreadyEquipped = Singleton<ShopDataManager>.Instance.ContainsAlreadyEquipped (itemData.id);
		alreadyBought = Singleton<ShopDataManager>.Instance.ItemInfoRead.boughtEquips.ContainsKey(itemData.id);
		check.SetActive (alreadyEquipped);
		price.SetActive (!alreadyBought); 
	}
	
	private void OnClicked (GameObject go) {
		if (!isPressed && endPressTime < 0.5f) {
			if (alreadyEquipped) {
				return;
			}
			
			if (!alreadyBought) {
				if (Singleton<GameDataManager>.Instance.PlayerCoin >= itemData.price) {
					string str = string.Format( Singleton<LanguageManager>.Instance.GetLanguageString(152),(Singleton<LanguageManager>.Instance.GetLanguageString(itemData.nameID)));
					// No purchase is made here; MessageResult receives the player's answer later.
					HLSingleton<MessageBox>.Instance.Show (str, MessageBox.MessageBoxType.YesNo, MessageResult, null, null);
				} else {
					HLSingleton<ScreenUITip>.Instance.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(146)+"[-]");
				}
			} else {
				if (!alreadyEquipped) {
					// PutEquipItem's result becomes the equipped flag, so a refused equip leaves
					// the tile clickable and shows no message.
					alreadyEquipped = Singleton<ShopDataManager>.Instance.PutEquipItem (itemData.id);
					if (alreadyEquipped) {
						TDGAItem.OnUse ("ItemNameID:" + itemData.nameID, 1);
						string str = string.Format( Singleton<LanguageManager>.Instance.GetLanguageString(151),(Singleton<LanguageManager>.Instance.GetLanguageString(itemData.nameID)));
						HLSingleton<ScreenUITip>.Instance.Show("[b]" + str + "[-]");
					}
				} 
				 
			}
		}
	}

	private void MessageResult(bool b, Object u, object s) {
		if (b) {
			// A yes answer buys through ShopDataManager, and the returned flag becomes
			// alreadyBought, so the next tap equips instead of asking again.
			alreadyBought = Singleton<ShopDataManager>.Instance.BuyEquipItem (itemData.id);
			if (alreadyBought) {
				TDGAItem.OnPurchase ("ItemNameID:" + itemData.nameID, 1, itemData.price);
				HLSingleton<ScreenUITip>.Instance.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(153)+"[-]");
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
