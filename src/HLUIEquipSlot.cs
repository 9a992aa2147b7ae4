/*
 * One equip slot in the shop: shows the item in alreadyEquipped at its slot index, or blanks
 * itself, and unequips that item when clicked.
 */
using UnityEngine;

public class HLUIEquipSlot : MonoBehaviour {
    public GameObject icon;
    public UILabel des;
    public int slot;
    private UISprite iconSprite;
	// Use this for initialization
    void Awake()
    {
        // Overwrites any inspector value with the children named Icon and Des.
        icon = transform.Find("Icon").gameObject;
        iconSprite = icon.GetComponent<UISprite>();
        des = transform.Find("Des").GetComponent<UILabel>();
        UIEventListener.Get(gameObject).onClick = OnClicked;
    }

    public void UpdateUI()
    {
        var item = ShopDataManager.Instance.ItemInfoRead.alreadyEquipped[slot];
        // An id of 0 and an id missing from the equipped set both count as an empty slot.
        if (item.id == 0 || ! ShopDataManager.Instance.ContainsAlreadyEquipped(item.id))
        {
            icon.SetActive(false);
            des.text = string.Empty;
        }
        else
        {
            icon.SetActive(true);
            iconSprite.spriteName = item.icon;
            des.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(item.nameID) + "[-]";
        }
    }

    void OnEnable()
    {
        UpdateUI();
    }

    void OnClicked(GameObject go)
    {
        ShopDataManager.Instance.TakeOffEquip(slot);
        UpdateUI();
    }

}
