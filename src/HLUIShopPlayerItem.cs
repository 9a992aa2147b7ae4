/*
 * Shows the icon of the item held in one inventory slot, read from GameDataManager.itemSlotDict.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLUIShopPlayerItem : MonoBehaviour {
	public GameObject icon;

	public int slot;
	private UISprite iconSprite;
	private Dictionary<int, HLItemController.HLItemID> itemSlot = new Dictionary<int, HLItemController.HLItemID>();
	private bool alreadyInit;
	private void Init() {
		if (alreadyInit) {
			return;
		}
		alreadyInit = true;
		icon = transform.Find ("Sprite").gameObject;
		iconSprite = icon.GetComponent<UISprite> ();
		itemSlot = Singleton<GameDataManager>.Instance.itemSlotDict;
	}

	public void UpdateUI() {
		Init ();
		itemSlot = Singleton<GameDataManager>.Instance.itemSlotDict;
		// slot is 1-based here, so slot 1 reads key 0. An item id of 0 means the slot is empty and
		// hides the icon; a missing key throws KeyNotFoundException.
		if (itemSlot [slot - 1] == 0) {
			icon.SetActive (false);
		} else {
			icon.SetActive (true);
			iconSprite.spriteName = HLItemController.GetItemIconByID (itemSlot [slot - 1]);
		}
	}

	private void OnClicked (GameObject go) {
	}
}
