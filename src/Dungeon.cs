/*
 * Reads the "Dungeon" CSV table into a list of dungeon records, one DungeonData per data row. Load
 * opens the table through the base class Init and walks the rows with the shared csvReader. It
 * fills each field from the column of the same name and calls CleanUp once every row is read.
 * Number and text cells become plain fields, semicolon-separated cells become int lists, and
 * prefab path cells are loaded through Resources into GameObject lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// 关卡表
/// </summary>
public class Dungeon : TableDataBase
{
    /// <summary>
    /// One row of the dungeon table, marked Serializable so Unity can store the filled list inside
    /// this ScriptableObject.
    /// </summary>
    [Serializable]
    public class DungeonData
    {
        public int id;//对应副本id
        /// <summary>
        /// Filled from a semicolon-separated cell, so "1;5" gives [1, 5] and an empty cell gives an
        /// empty list.
        /// </summary>
        public List<int> Level = new List<int>();//副本开启等级

        public List<int> EnemyPrefabList = new List<int>();//敌人预制的
        public List<int> dayEnemyPrefabWeightList = new List<int>();//白天敌人预制的权重列表',
        public float daySpawnInterval;//白天敌人出生间隔',
        public int daySpawnCount;//白天敌人出生数量',
        public int daySpawnRound;//白天敌人出生轮次',
        public List<int> nightEnemyPrefabWeightList = new List<int>();//晚上敌人预制的权重列表',
        public float nightSpawnInterval;//晚上敌人出生间隔',
        public int nightSpawnCount;//晚上敌人出生数量',
        public int nightSpawnRound;//晚上敌人出生轮次',
        public int SpawnEnemyCountMax;
        public int StartEnemyLimit;//开局数量上限
        public List<int> StartEnemyWeigh = new List<int>();//开局权重

        /// <summary>
        /// Each semicolon-separated path is loaded with Resources.Load, and a path that fails to
        /// load is left out, so this list can hold fewer entries than the cell names.
        /// </summary>
        public List<GameObject> chestDropList = new List<GameObject>();//宝箱掉落预制的
        public List<int> smallChestDropWeigh = new List<int>();//小宝箱掉落权重列表',
        public List<int> middleChestDropWeigh = new List<int>();//中宝箱掉落权重列表',
        public List<int> bigChestDropWeigh = new List<int>();//大宝箱掉落权重列表',

        public List<GameObject> jarDropList = new List<GameObject>();//玻璃瓶掉落预制的
        public List<int> smallJarDropWeigh = new List<int>();//小玻璃瓶掉落权重列表',
        public List<int> middleJarDropWeigh = new List<int>();//中玻璃瓶掉落权重列表',
        public List<int> bigJarDropWeigh = new List<int>();//大玻璃瓶掉落权重列表',

        public List<GameObject> spawnItemList = new List<GameObject>();//初始生成道具列表',
        public List<int> spawnItemCount = new List<int>();//每种道具生成数量列表',

        /// <summary>
        /// Parsed as uint, so a negative or non-numeric cell logs an error and leaves 0.
        /// </summary>
        public uint chestMinCount;//交付的宝箱数量下限',
        public uint chestMaxCount;//交付的宝箱数量上限',

        public int GirlState_1;//开局小女孩第一次说的话是从Language中取出来的

        public int GirlState_2;//游戏中
        public int GirlState_3;//结束时（未通关）
        
        public int  finishNeedEnergy; //第一年版本每关完成需要消耗的体力
        /// <summary>
        /// An empty season cell is still stored as found, with an error logged.
        /// </summary>
        public string season; //季节
    }

    /// <summary>
    /// Load appends to this list without clearing it, so each further call adds every row again.
    /// </summary>
    public List<DungeonData> data = new List<DungeonData>();

    public void Load()
    {
        Init("Dungeon");

        // Rows are read only when isExist is set, which Init does after it has opened the table
        // copy.
        if (isExist)
        {     
            while (csvReader.ReadNextRecord())
            {
                DungeonData td = new DungeonData();
                // A cell that fails to parse logs an error and leaves the field at 0; the load
                // carries on.
                td.id = ParseIntField("id");
                td.chestMinCount = ParseUintField("chestMinCount");
                td.chestMaxCount = ParseUintField("chestMaxCount");

                td.GirlState_1 = ParseIntField("GirlState_1");
                td.GirlState_2 = ParseIntField("GirlState_2");
                td.GirlState_3 = ParseIntField("GirlState_3");

                td.Level = ParseIntListField("Level");

                td.EnemyPrefabList = ParseIntListField("EnemyPrefabList");
                td.dayEnemyPrefabWeightList = ParseIntListField("dayEnemyPrefabWeightList");
                td.daySpawnInterval = ParseFloatField("daySpawnInterval");
                td.daySpawnCount = ParseIntField("daySpawnCount");
                td.daySpawnRound = ParseIntField("daySpawnRound");
                td.nightEnemyPrefabWeightList = ParseIntListField("nightEnemyPrefabWeightList");
                td.nightSpawnInterval = ParseFloatField("nightSpawnInterval");
                td.nightSpawnCount = ParseIntField("nightSpawnCount");
                td.nightSpawnRound = ParseIntField("nightSpawnRound");

                td.SpawnEnemyCountMax = ParseIntField("SpawnEnemyCountMax");
                td.StartEnemyLimit = ParseIntField("StartEnemyLimit");
                td.StartEnemyWeigh = ParseIntListField("StartEnemyWeigh");

                td.chestDropList = ParseGameObjectListField("chestDropList");
                td.smallChestDropWeigh = ParseIntListField("smallChestDropWeigh");
                td.middleChestDropWeigh = ParseIntListField("middleChestDropWeigh");
                td.bigChestDropWeigh = ParseIntListField("bigChestDropWeigh");

                td.jarDropList = ParseGameObjectListField("jarDropList");
                td.smallJarDropWeigh = ParseIntListField("smallJarDropWeigh");
                td.middleJarDropWeigh = ParseIntListField("middleJarDropWeigh");
                td.bigJarDropWeigh = ParseIntListField("bigJarDropWeigh");

                td.spawnItemList = ParseGameObjectListField("spawnItemList");
                td.spawnItemCount = ParseIntListField("spawnItemCount");
                td.finishNeedEnergy = ParseIntField("finishNeedEnergy");
                td.season = ParseStringField("season");
                data.Add(td);
            }

            // Closes the readers and deletes the temporary copy. It sits inside the isExist branch
            // because it uses readers that only exist after Init has opened the table.
            CleanUp();
        }
    }
}
