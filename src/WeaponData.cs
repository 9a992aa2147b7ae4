/*
 * Loads a weapon table into a list of per-weapon records, plus a second list holding each weapon's
 * bullet cap. Load calls the inherited Init with the table name. If isExist is then set, it reads
 * records from the inherited csvReader one at a time, fills a new WeaponTypeData from named
 * columns and appends it. After the last record it calls CleanUp and then SetBulletData, which
 * copies maxBulletCount from each record in order. Both lists are only ever appended to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 远处数据表
/// </summary>
public class WeaponData : TableDataBase 
{
    /// <summary>
    /// 远程武器准备数据
    /// </summary>
     [Serializable]
    public class WeaponTypeData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id;

        /// <summary>
        /// Header only labels the field in the Unity inspector; Load reads each value by its column
        /// name.
        /// </summary>
        [Header("名称")]
        public int nameId;

        [Header("枪的预设路径")]
        public string prefabPath;

        /// <summary>
        /// 伤害
        /// </summary>
        [Header("伤害")]
        public int hurt = 1;

        /// <summary>
        /// 射程
        /// </summary>
        [Header("射程")]
        public float firingRange = 20.0f;

        /// <summary>
        /// 锁敌范围
        /// </summary>
        [Header("锁敌范围")]
        public float lockEnemyRange = 8.0f;

        /// <summary>
        /// 弹道速度
        /// </summary>
        [Header("弹道速度")]
        public float trajectorySpeed = 800f;

        /// <summary>
        /// 弹道数量
        /// </summary>
        [Header("弹道数量")]
        public float trajectoryQuantity = 1.0f;

        /// <summary>
        /// 攻击频率
        /// </summary>
        [Header("攻击频率")]
        public float attackFrequency = 10.0f;
        /// <summary>
        /// 最大的子弹数量
        /// </summary>
        [Header("子弹上限")]
        public int maxBulletCount = 100;

        /// <summary>
        /// 相机震动
        /// </summary>
        [Header("相机震动")]
        public Vector3 positionInfleunce = new Vector3(0.25f, 0.25f, 0.25f);
        /// <summary>
        /// With no Header of their own, these fields show in the inspector under the camera shake
        /// label above positionInfleunce.
        /// </summary>
        public Vector3 rotationInfleunce = new Vector3(1, 1, 1);
        public float magnitude = 1f;
        public float roughness = 1f;
        public float fadeIn = 0.1f;
        public float fadeOut = 2f;

        /// <summary>
        /// 击退参数
        /// </summary>
        [Header("怪物击退参数")]
        public float repulseParameter = 100.0f;

        /// <summary>
        /// 怪物死亡击退参数
        /// </summary>
        [Header("怪物死亡击退参数")]
        public float dieRepulseParameter = 200.0f;
        public string icon;
        public int level;
    }

    /// <summary>
    /// One record per CSV row, in read order. Load does not clear this list, so a second call adds
    /// every row again.
    /// </summary>
    public List<WeaponTypeData> data = new List<WeaponTypeData>();

    /// <summary>
    /// Filled by SetBulletData. When both lists start empty, bulletData[i] holds
    /// data[i].maxBulletCount.
    /// </summary>
    public List<int> bulletData = new List<int>();

    /// <summary>
    /// If isExist is false after Init, both lists stay as they were and neither CleanUp nor
    /// SetBulletData runs.
    /// </summary>
    public void Load()
    {
        Init("WeaponData");

        if (isExist)
        {
            // The loop ends when ReadNextRecord returns false; each pass handles the record the
            // reader has just moved to.
            while (csvReader.ReadNextRecord())
            {
                // A fresh instance for each row. Load assigns every field of the class below, so
                // the field initializers are replaced by parsed values and the order of assignment
                // does not matter.
                WeaponTypeData d = new WeaponTypeData();

                d.id = ParseIntField("id");
                d.nameId = ParseIntField("nameId");
                d.prefabPath = ParseStringField("prefabPath");

                d.hurt = ParseIntField("hurt");
                d.firingRange = ParseFloatField("firingRange");
                d.trajectorySpeed = ParseFloatField("trajectorySpeed");
                d.trajectoryQuantity = ParseFloatField("trajectoryQuantity");
                d.lockEnemyRange = ParseFloatField("lockEnemyRange");
                d.attackFrequency = ParseFloatField("attackFrequency");
                d.magnitude = ParseFloatField("magnitude");
                d.roughness = ParseFloatField("roughness");
                d.fadeIn = ParseFloatField("fadeIn");
                d.fadeOut = ParseFloatField("fadeOut");
                d.maxBulletCount = ParseIntField("maxBulletCount");
                // Each vector is read from one named column through ParseVector3Field, not from
                // three separate columns.
                d.positionInfleunce = ParseVector3Field("positionInfleunce");
                d.rotationInfleunce = ParseVector3Field("rotationInfleunce");
                d.repulseParameter = ParseFloatField("repulseParameter");
                d.dieRepulseParameter = ParseFloatField("dieRepulseParameter");

                d.icon = ParseStringField("icon");

                d.level = ParseIntField("level");

                data.Add(d);
            }

            // CleanUp comes after the loop and before SetBulletData, so bulletData is built from
            // the complete data list.
            CleanUp();
            SetBulletData();
        }
    }

    /// <summary>
    /// Public, so it can also be called outside Load, and each call appends data.Count more
    /// entries. Example: records with caps 100, 30 and 5 on an empty list give bulletData [100, 30,
    /// 5].
    /// </summary>
    public void SetBulletData(){
        for (int i = 0; i < data.Count; i++) {
            bulletData.Add(data[i].maxBulletCount);
        }
    }
}
