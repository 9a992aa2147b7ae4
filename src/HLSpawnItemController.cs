/*
 * Places level items and chests from the current dungeon data on random tiles tagged Block.
 * SpawnItem places itemCount[i] copies of each item list entry on distinct tiles and then forgets
 * the used tiles. RefreshChest adds one chest of a rolled size while the static chest count is
 * below three, and marks its tile so the next SpawnItem avoids it. OnDestroy zeroes that static
 * count so it does not carry into the next level.
 */
using System.Collections.Generic;
using UnityEngine;
public class HLSpawnItemController : HLSingleton<HLSpawnItemController>
{
    private int needChestAllCount = 3;
    //关卡物品列表
    List<GameObject> itemList;
    List<int> itemCount;

    List<GameObject> blocks;

    private Dictionary<HLChest.ChestType, GameObject> chestItemDic = new Dictionary<HLChest.ChestType, GameObject>();

    /// <summary>
    /// init
    /// </summary>
    private void Awake()
    {
        itemList = Singleton<CutSceneManager>.Instance.GetCurDungeonData.spawnItemList;
        itemCount = Singleton<CutSceneManager>.Instance.GetCurDungeonData.spawnItemCount;
        blocks = new List<GameObject>();
        InitChest();
    }

    /// <summary>
    /// init chests
    /// </summary>
    private void InitChest()
    {
        // Chest prefabs are matched by exact name; RefreshChest indexes this dictionary directly,
        // so each size it can roll needs a matching prefab here or the lookup throws.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].GetComponent<HLChest>())
            {
                if (itemList[i].name == "BigChest")
                {
                    chestItemDic[HLChest.ChestType.big] = itemList[i];
                }
                else if (itemList[i].name == "MiddleChest")
                {
                    chestItemDic[HLChest.ChestType.middle] = itemList[i];
                }
                else if (itemList[i].name == "SamllChest")
                {
                    chestItemDic[HLChest.ChestType.small] = itemList[i];
                }
            }
        }
    }

    /// <summary>
    /// 生成一组道具动态关卡物品，如道具、宝箱；
    /// </summary>
    public void SpawnItem()
    {
        //生成常规物件（非宝箱）
        for (int i = 0; i < itemList.Count; i++)
        {
            for (int j = 0; j < itemCount[i]; j++)
            {
                GameObject block = HLSingleton<HLMapController>.Instance.GetRandomBlock();

                // Rerolls until the block is tagged Block and unused in this pass; a null from
                // GetRandomBlock ends the search and that copy is skipped.
                while (block != null && (block.tag != "Block" || blocks.Contains(block) == true))
                {
                    block = HLSingleton<HLMapController>.Instance.GetRandomBlock();
                }

                if (block != null)
                {
                    GameObject item = Object.Instantiate(itemList[i]);
                    
                    Vector3 pos = block.transform.position;
                    item.transform.position = pos;
                    //添加
                    blocks.Add(block);
                }
            }
        }
        // Because the list is cleared here, tiles used by this pass, and by chests placed before
        // it, are not excluded from later calls.
        blocks.Clear();
    }

    public void RefreshChest()
    {
        if (HLChest.chestAllCount < needChestAllCount)
        {

            // Roll 0-99: below 70 is small, 70-89 middle, the rest big.
            int chestProbability = Random.Range(0, 100);

            GameObject block = HLSingleton<HLMapController>.Instance.GetRandomBlock();

            while (block != null && (block.tag != "Block" || blocks.Contains(block) == true))
            {
                block = HLSingleton<HLMapController>.Instance.GetRandomBlock();
            }

            if (block != null)
            {
                GameObject spawn = null;
                // A roll of 75 is not below 70 but is below 90, so a middle chest spawns.
                if (chestProbability < 70)
                {
                    spawn = Object.Instantiate(chestItemDic[HLChest.ChestType.small]);

                }
                else if (chestProbability < 90)
                {
                    spawn = Object.Instantiate(chestItemDic[HLChest.ChestType.middle]);
                }
                else
                {
                    spawn = Object.Instantiate(chestItemDic[HLChest.ChestType.big]);
                }


                spawn.transform.position = block.transform.position;

                blocks.Add(block);
            }

        }
    }

    private void OnDestroy()
    {
        // chestAllCount is static and outlives this object, so it is reset here.
        HLChest.chestAllCount = 0;
    }


}
