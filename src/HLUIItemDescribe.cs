/*
 * Shows one player item slot: its icon, item count and description tip. The display refreshes on
 * each enable or whenever UpdateUI is called. slot is one-based, so it reads itemSlotDict at slot
 * - 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HLUIItemDescribe : MonoBehaviour
{

    public int slot;
    GameObject tip;
    GameObject icon;
    GameObject label;

    UISprite iconSprite;
    UILabel countLabel;
    UILabel tipLabel;
    void Awake()
    {
        tip = transform.Find("Tips").gameObject;
        icon = transform.Find("Sprite").gameObject;
        label = transform.Find("Label").gameObject;

        iconSprite = icon.GetComponent<UISprite>();
        countLabel = label.GetComponent<UILabel>();
        tipLabel = tip.transform.Find("describeLabel").GetComponent<UILabel>();

        // The shop table is read once here and used later for descriptions.
        data = Singleton<TableDataManager>.Instance.GetShopData.data;
    }

    void OnEnable()
    {
        UpdateUI();
    }

    List<ShopData.ShopItemData> data;
    public void UpdateUI()
    {
        Dictionary<int, HLItemController.HLItemID> items = Singleton<GameDataManager>.Instance.itemSlotDict;
        //含有相应的东西才能生出来
        if (items[slot - 1] == HLItemController.HLItemID.None)
        {
            icon.SetActive(false);
            tip.SetActive(false);
            label.SetActive(false);
        }
        else
        {
            icon.SetActive(true);
            tip.SetActive(true);
            label.SetActive(true);

            iconSprite.spriteName = HLItemController.GetItemIconByID(items[slot - 1]);
            int id = HLItemController.GetItemDataId(items[slot - 1]);
            // Item data ids start at 1, so only ids 1 to data.Count have a description. Any other
            // id clears the tip text.
            if (id > 0 && id <= data.Count)
            {
                tipLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(data[id - 1].desID) + "[-]";
            }
            else
            {
                tipLabel.text = string.Empty;
            }

            // The count is looked up in itemDict by the slot's item id.
            int count = Singleton<GameDataManager>.Instance.itemDict[items[slot - 1]];
            countLabel.text = "[b]" + count + "[-]";
        }
    }
}
