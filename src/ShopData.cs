/*
 * Loads the "shop" CSV table into data, one ShopItemData per row, and then builds HLItems. HLItems
 * maps an itemId to the id of the shop row that carries it. Cells are parsed by column name, and
 * unlock is a semicolon-separated int list. HLItems is built after CleanUp, from the rows already
 * in memory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// 商城表
/// </summary>
public class ShopData : TableDataBase
{
	[Serializable]
	public class ShopItemData
	{
		public int id;
		public int nameID;
        public int type;//商品类型',
        public int price;//道具价格',
        public int max_num;//道具上限',
        public string icon;//道具资源',
        public int skill_id;//道具对应技能或者武器',
        public List<int> unlock;//商店解锁条件'

        public int  desID;//商品描述
        public int  weigh;//商品权重控制排序顺序
        public int itemId;
	}

    /// <summary>
    /// Indexed by itemId and sized to the row count; a slot that no row maps to stays 0.
    /// </summary>
    public int[] HLItems;

    public List<ShopItemData> data = new List<ShopItemData>();

    public void Load()
	{
		Init("shop");
		
		if (isExist)
		{
			while (csvReader.ReadNextRecord())
			{
				ShopItemData sd = new ShopItemData();
					
				sd.id = ParseIntField("id");
				sd.nameID = ParseIntField("nameID");
				sd.type = ParseIntField("type");
				sd.price = ParseIntField("price");
				sd.max_num = ParseIntField("max_num");
				sd.icon = ParseStringField("icon");
				sd.skill_id = ParseIntField("skill_id");
				sd.unlock = ParseIntListField("unlock");
                sd.desID = ParseIntField("desID");
                sd.weigh = ParseIntField("weigh");
                sd.itemId = ParseIntField("itemId");

                data.Add(sd);
			}
			
			CleanUp();

            // A new array is made on each Load, sized to all rows gathered so far. For example,
            // with 5 rows where the row with id 12 has itemId 3, HLItems[3] becomes 12.
            HLItems=new int[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                // Only rows with a nonzero itemId write an entry, so slot 0 is never written.
                if (data[i].itemId != 0)
                {
                    HLItems[data[i].itemId] = data[i].id;
                }
            }
		}
	}
}
