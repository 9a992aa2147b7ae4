/*
 * Runs the in-game item shop panel as a singleton. Enabling the panel pauses the game, hides the
 * game UI and fills both the sale items and the three player slots. The close button reverses
 * these steps and fires closeShopDelegate. The sale list is rolled only on the first enable, by a
 * weighted random pick from usedItems. Player slots refresh on every enable and after BuyItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class HLUIItemShop : HLSingleton<HLUIItemShop>
{
    public GameObject slot1;
    public GameObject slot2;
    public GameObject slot3;
    public GameObject closeBtn;
    public UILabel playerCoinLabel;

    public List<GameObject> saleItems = new List<GameObject>();
    public Dictionary<int, ShopData.ShopItemData> items;

    private Dictionary<int, GameObject> itemObj = new Dictionary<int, GameObject>();
    List<GameObject> slots = new List<GameObject>();
    public Tips tip;
    private bool isInit = false;
    public UILabel shopName;

    void Awake()
    {
        UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
        items = Singleton<ShopDataManager>.Instance.usedItems;
        slots.Add(slot1);
        slots.Add(slot2);
        slots.Add(slot3);
    }

    void OnEnable()
    {
        shopName.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(103) + "[-]";
        AddItemUI();
        HLSingleton<HLGameController>.Instance.gameUI.SetActive(false);
        HLSingleton<HLGameController>.Instance.isGamePause = true;
    }

    void Update()
    {
        // The coin label is refreshed every frame.
        playerCoinLabel.text = string.Empty + Singleton<GameDataManager>.Instance.PlayerCoin;
    }

    /// <summary>
    /// 关闭Panel按钮的回调
    /// </summary>
    /// <param name="go">按钮对象</param>
    void OnClickCloseBtn(GameObject go)
    {
        HLSingleton<HLGameUI>.Instance.SetUIActive(true);
        HLSingleton<HLGameController>.Instance.isGamePause = false;
        HLSingleton<HLGameUI>.Instance.itemShopIsOpen = false;
        gameObject.SetActive(false);
        // The delegate runs after the panel is deactivated and before the game UI is shown again.
        if (HLSingleton<HLGameUI>.Instance.closeShopDelegate != null)
        {
            HLSingleton<HLGameUI>.Instance.closeShopDelegate();
        }
        HLSingleton<HLGameController>.Instance.gameUI.SetActive(true);
    }

    /// <summary>
    /// 加载商品UI
    /// </summary>
    private void AddItemUI()
    {
        if (!isInit)
        {
            isInit = true;
            List<ShopData.ShopItemData> tempList = new List<ShopData.ShopItemData>();
            int total = 0;
            foreach (var item in items.Values)
            {
                total += item.weigh;
            }
            // Each sale slot draws a number from 0 to the total weight and subtracts weights in
            // dictionary order until the result is zero or below. With weights 3 and 7, a draw of
            // 3 picks the first item and 4 picks the second (4-3=1, 1-7=-6).
            for (int j = 0; j < saleItems.Count; j++)
            {
                int random = HLUtil.Random(0, total);
                foreach (var item in items.Values)
                {
                    random = random - item.weigh;
                    if (random <= 0)
                    {
                        // An item that was already chosen is passed over, and the first later item
                        // not yet chosen is taken instead. If none is left, that sale slot keeps
                        // its earlier UI.
                        if (!tempList.Contains(item))
                        {
                            saleItems[j].GetComponent<HLUISaleItem>().UpdateUI(item);
                            saleItems[j].GetComponent<HLUISaleItem>().tip = tip;
                            tempList.Add(item);
                            break;
                        }                        
                    }
                }
            }
        }
        // UpdatePlayerSlotUI takes one-based slot numbers.
        for (int i = 1; i <= slots.Count; i++)
        {
            UpdatePlayerSlotUI(i);
        }
    }

    /// <summary>
    /// 商店界面内，玩家栏位的UI显示
    /// </summary>
    public void UpdatePlayerSlotUI(int slot)
    {
        // Converts the one-based slot number to a list index.
        int i = slot - 1;
        slots[i].GetComponent<HLUIShopPlayerItem>().UpdateUI();
    }

    /// <summary>
    /// 买入道具（激活栏位使用，道具正常存在的时候不会调用）
    /// </summary>
    public bool BuyItem(HLItemController.HLItemID itemId, int maxCount)
    {
        Dictionary<int, HLItemController.HLItemID> dict = Singleton<GameDataManager>.Instance.itemSlotDict;
        HLMainCharacter mainChar = HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>();
		// The first free slot takes the item; false means no slot is free.
		foreach (var item in dict.Keys)
        {
            // The dictionary keys are zero-based slot indices, hence item + 1 for the UI refresh.
            // One unit of itemId is added through the main character.
            if (dict[item] == HLItemController.HLItemID.None)
            {
                mainChar.ModifyItemDict(itemId, 1);
                UpdatePlayerSlotUI(item + 1);
                return true;
            }
        }
        return false;
    }
}
