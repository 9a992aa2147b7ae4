/*
 * Equipment shop panel. Start builds one HLUISaleWeapon row per item in ShopDataManager's
 * equipItems, keeps the rows by item id for later refreshes, and refreshes the three equip slots.
 * Rows are redrawn on each enable and whenever a gold purchase finishes; closing hides the panel
 * and hands control back to the root UILogIn.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLUIAbilityShop : HLSingleton<HLUIAbilityShop> {
    public GameObject tableObj;
    public GameObject saleItem;
    private UITable table;
    /// <summary>
    /// 物品栏
    /// </summary>
    public GameObject slot1;
    public GameObject slot2;
    public GameObject slot3;
    public GameObject closeBtn;
    public UILabel playerCoinLabel;
    public Dictionary<int, ShopData.ShopItemData> items;
    private Dictionary<int, GameObject> itemObj = new Dictionary<int, GameObject>();
    private List<GameObject> slots = new List<GameObject>();
    public Tips tip;
    public UILabel shopName;
    public UILabel myEquipName;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
        table = tableObj.GetComponent<UITable>();
        items = ShopDataManager.Instance.equipItems;

        // Order matters: UpdateEquipSlotUI(1) maps to slot1.
        slots.Add(slot1);
        slots.Add(slot2);
        slots.Add(slot3);
        AddItemUI();
        MyIAPManager.Instance.buyGoldFinish += UpdateSaleItemsUI;
	}

    void OnEnable()
    {
        shopName.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(5) + "[-]";
        myEquipName.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(157) + "[-]";
        // The first enable comes before Start, when table and the rows do not exist yet; table
        // being set shows that Start has run.
        if (table != null)
        {
            UpdateSaleItemsUI();
        }
    }
	// Update is called once per frame
	void Update () {
        playerCoinLabel.text = "" + GameDataManager.Instance.PlayerCoin;
	}

    void OnClickCloseBtn(GameObject go)
    {
        this.gameObject.SetActive(false);
		UILogIn login = this.transform.root.GetComponent<UILogIn> ();
		// Needs a UILogIn on the root; its gold label is redrawn on close.
		login.HideBtns (true, true);
        login.UpdateGoldLabel();
    }

    void AddItemUI()
    {
        foreach (var item in items.Values)
        {
            var go = NGUITools.AddChild(tableObj, saleItem);
            go.GetComponent<HLUISaleWeapon>().UpdateUI(item);
            go.GetComponent<HLUISaleWeapon>().tip = tip;
            // A repeated item id would make Add throw.
            itemObj.Add(item.id, go);
        }
        table.Reposition();

        for (int i = 1; i <= slots.Count; i++)
        {
            UpdateEquipSlotUI(i);
        }
    }

    void UpdateSaleItemsUI()
    {
        foreach (var id in itemObj.Keys)
        {
            itemObj[id].GetComponent<HLUISaleWeapon>().UpdateUI(items[id]);
        }
    }

    public void UpdateItemObjUI(int id)
    {
        // The id must belong to a row already built, or the lookup throws.
        itemObj[id].GetComponent<HLUISaleWeapon>().UpdateUI(items[id]);
    }

    public void UpdateEquipSlotUI(int slot)
    {
        // Slots are numbered from 1, so slot 1 is list index 0.
        var index = slot - 1;
        slots[index].GetComponent<HLUIEquipSlot>().UpdateUI();
    }

    void OnDestroy()
    {
        MyIAPManager.Instance.buyGoldFinish -= UpdateSaleItemsUI;
    }
}
