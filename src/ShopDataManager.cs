using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店数据：登录界面的装备商店（购买、装备、卸下）和关卡内道具商店的商品。
/// Shop data from the ShopData table: equipItems for the equipment shop in LogIn and usedItems for
/// the in-game item shop. Bought and equipped equipment is saved in PlayerPrefs; an equipped
/// item's skill (ShopItemData.skill_id, a SkillData id) is switched on through
/// SkillDataManager.SetSkillById, so SkillDataManager.Init must run before this manager is made.
/// </summary>
public class ShopDataManager : Singleton<ShopDataManager>
{
    /// <summary>
    /// 已购买和已装备的装备。Bought equipment (by id) and the equipment slots (0-based; an entry
    /// with id 0 is an empty slot).
    /// </summary>
    public class ItemInfo
    {
        public Dictionary<int, ShopData.ShopItemData> boughtEquips = new Dictionary<int, ShopData.ShopItemData>();
        public ShopData.ShopItemData[] alreadyEquipped;
    }

    /// <summary>
    /// ShopData.type 的取值：1 为关卡内道具（itemId 对应 HLItemID），2 为装备（skill_id 对应技能）。
    /// ShopData.type 1: an in-game item (itemId is its HLItemID); 2: equipment (skill_id is its skill).
    /// </summary>
    private const int UsedItemType = 1;
    private const int EquipItemType = 2;

    /// <summary>
    /// 装备栏数量。Number of equipment slots (HLUIAbilityShop shows three).
    /// </summary>
    private const int EquipSlotCount = 3;

    private const string BoughtEquipsKey = "BoughtEquips";
    private const string AlreadyEquippedKey = "AlreadyEquipped";

    /// <summary>
    /// 装备商店的商品，按 id。Equipment on sale, by id.
    /// </summary>
    public Dictionary<int, ShopData.ShopItemData> equipItems = new Dictionary<int, ShopData.ShopItemData>();

    /// <summary>
    /// 关卡内道具商店的商品，按 id。In-game shop items, by id.
    /// </summary>
    public Dictionary<int, ShopData.ShopItemData> usedItems = new Dictionary<int, ShopData.ShopItemData>();

    private ItemInfo itemInfo = new ItemInfo();

    public ShopDataManager()
    {
        ShopData shopData = Singleton<TableDataManager>.Instance.GetShopData;
        if (shopData == null)
        {
            Debug.LogError("ShopDataManager: ShopData is not loaded (TableDataManager.Init must run first)");
        }
        else
        {
            foreach (ShopData.ShopItemData data in shopData.data)
            {
                if (data.type == EquipItemType)
                {
                    equipItems[data.id] = data;
                }
                else if (data.type == UsedItemType)
                {
                    usedItems[data.id] = data;
                }
            }
        }

        itemInfo.alreadyEquipped = new ShopData.ShopItemData[EquipSlotCount];
        for (int i = 0; i < EquipSlotCount; i++)
        {
            itemInfo.alreadyEquipped[i] = new ShopData.ShopItemData();
        }

        foreach (string part in PlayerPrefs.GetString(BoughtEquipsKey, string.Empty).Split(';'))
        {
            int id;
            if (int.TryParse(part, out id) && equipItems.ContainsKey(id))
            {
                itemInfo.boughtEquips[id] = equipItems[id];
            }
        }

        string[] equipped = PlayerPrefs.GetString(AlreadyEquippedKey, string.Empty).Split(';');
        for (int i = 0; i < EquipSlotCount && i < equipped.Length; i++)
        {
            int id;
            if (int.TryParse(equipped[i], out id) && itemInfo.boughtEquips.ContainsKey(id) && !ContainsAlreadyEquipped(id))
            {
                itemInfo.alreadyEquipped[i] = itemInfo.boughtEquips[id];
                SetEquipSkill(itemInfo.alreadyEquipped[i], true);
            }
        }
    }

    public ItemInfo ItemInfoRead
    {
        get { return itemInfo; }
    }

    /// <summary>
    /// 这件装备是否在装备栏里。Whether the equipment with this id sits in a slot.
    /// </summary>
    public bool ContainsAlreadyEquipped(int id)
    {
        if (id == 0)
        {
            return false;
        }
        foreach (ShopData.ShopItemData data in itemInfo.alreadyEquipped)
        {
            if (data.id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 把已购买的装备放进第一个空栏并开启它的技能；没买、已装备或没有空栏时返回 false。
    /// Puts bought equipment into the first empty slot and switches its skill on. False when it is
    /// not bought, already equipped or every slot is taken.
    /// </summary>
    public bool PutEquipItem(int id)
    {
        if (!itemInfo.boughtEquips.ContainsKey(id) || ContainsAlreadyEquipped(id))
        {
            return false;
        }
        for (int i = 0; i < EquipSlotCount; i++)
        {
            if (itemInfo.alreadyEquipped[i].id == 0)
            {
                itemInfo.alreadyEquipped[i] = itemInfo.boughtEquips[id];
                SetEquipSkill(itemInfo.alreadyEquipped[i], true);
                SaveAlreadyEquipped();
                RefreshShop(id, i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 购买装备并扣除金币；已购买、不在售或金币不够时返回 false。
    /// Buys equipment and takes its price off PlayerCoin. False when it is already bought, not on
    /// sale or the coins are too few.
    /// </summary>
    public bool BuyEquipItem(int id)
    {
        ShopData.ShopItemData data;
        if (itemInfo.boughtEquips.ContainsKey(id) || !equipItems.TryGetValue(id, out data))
        {
            return false;
        }
        if (Singleton<GameDataManager>.Instance.PlayerCoin < data.price)
        {
            return false;
        }
        Singleton<GameDataManager>.Instance.PlayerCoin -= data.price;
        itemInfo.boughtEquips[id] = data;

        List<string> parts = new List<string>();
        foreach (int boughtId in itemInfo.boughtEquips.Keys)
        {
            parts.Add(boughtId.ToString());
        }
        PlayerPrefs.SetString(BoughtEquipsKey, string.Join(";", parts.ToArray()));
        RefreshShop(id, -1);
        return true;
    }

    /// <summary>
    /// 卸下这一栏的装备并关闭它的技能。Empties the slot (0-based) and switches its skill off.
    /// </summary>
    public void TakeOffEquip(int slot)
    {
        if (slot < 0 || slot >= EquipSlotCount || itemInfo.alreadyEquipped[slot].id == 0)
        {
            return;
        }
        ShopData.ShopItemData data = itemInfo.alreadyEquipped[slot];
        itemInfo.alreadyEquipped[slot] = new ShopData.ShopItemData();
        SetEquipSkill(data, false);
        SaveAlreadyEquipped();
        RefreshShop(data.id, slot);
    }

    private void SetEquipSkill(ShopData.ShopItemData data, bool active)
    {
        if (data.skill_id > 0)
        {
            Singleton<SkillDataManager>.Instance.SetSkillById(data.skill_id, active);
        }
    }

    private void SaveAlreadyEquipped()
    {
        string[] ids = new string[EquipSlotCount];
        for (int i = 0; i < EquipSlotCount; i++)
        {
            ids[i] = itemInfo.alreadyEquipped[i].id.ToString();
        }
        PlayerPrefs.SetString(AlreadyEquippedKey, string.Join(";", ids));
    }

    /// <summary>
    /// 刷新装备商店里这件商品和这一栏（栏位从0开始，-1 表示不刷新栏位）。
    /// Redraws the item's row and the slot (0-based; -1 for none) in the equipment shop if it is
    /// open; HLUIAbilityShop numbers its slots from 1.
    /// </summary>
    private void RefreshShop(int id, int slot)
    {
        HLUIAbilityShop shop = HLSingleton<HLUIAbilityShop>.Instance;
        if (shop == null)
        {
            return;
        }
        shop.UpdateItemObjUI(id);
        if (slot >= 0)
        {
            shop.UpdateEquipSlotUI(slot + 1);
        }
    }
}
