/*
 * Renders one item slot on the in-game action bar every frame from GameDataManager's slot and
 * count dictionaries, and forwards taps to HLInputController.
 */
using UnityEngine;

public class HLUISkillButton : MonoBehaviour {
	public int Slot;
	public string manSpriteName = "Action_Weapon";
	public string girlSpriteName = "ItemBar";

	UISprite slotBG;
	UILabel label;
	UISprite sprite;
	GameObject shade;
	void Awake() {
		slotBG = GetComponent<UISprite>();
		label = transform.Find("Label").GetComponent<UILabel>();
		sprite = transform.Find("Sprite").GetComponent<UISprite>();
		shade = transform.Find ("shading").gameObject;

		UIEventListener.Get(gameObject).onClick = OnClickButton;
	}

	void Update() {
		// Slot is used directly as the dictionary key, unlike the 1-based slot of the shop slot
		// display.
		HLItemController.HLItemID itemID = Singleton<GameDataManager>.Instance.itemSlotDict[Slot];

		if (itemID == 0) {
			sprite.enabled = false;
			shade.SetActive(true);
			label.text = string.Empty;
		} else {
			sprite.enabled = true;
			shade.SetActive(false);
			sprite.spriteName = HLItemController.GetItemIconByID(itemID);
			// The label shows how many of that item the player holds, taken from itemDict.
			label.text = string.Empty + Singleton<GameDataManager>.Instance.itemDict[itemID];
		}

		// In stages other than these two, the slot keeps whatever background was set last.
		if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal) {
			slotBG.spriteName = girlSpriteName;
		} else if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.BigDaddyNormal) {
			slotBG.spriteName = manSpriteName;
		}
	}

	void OnClickButton (GameObject go) {
		HLSingleton<HLInputController>.Instance.SkillPressed (Slot);
	}
}
