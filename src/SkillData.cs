/*
 * Loads the "skill" CSV table into data, one Skill per row with an id, type, two int parameters,
 * final_skill, icon and desID. It reads through the base class Init, per-column parsing and
 * CleanUp. The delg field is not read from the table and is left null by Load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// 技能表
/// </summary>
public class SkillData : TableDataBase
{
    /// <summary>
    /// 示例：
    /// ID    类型   参数1  参数2 最大等级 图标
    ///  1    4       5     3     10       5细 
    /// 玩家拥有的支线任务数量最多为5个，5/3 = 1，那么该技能等级即为1级。
    /// </summary>
    [Serializable]
    public class Skill
    {
        public int id;              //技能ID

        public int type;            //技能类型
        public int param_1;          //技能参数1
        public int param_2;          //技能参数2

        public int final_skill;     //是否补偿技能id

        public string icon;         //技能显示的图标

        public int desID; //技能描述

        /// <summary>
        /// Not filled by Load, so it stays null until it is assigned. Unity also does not serialize
        /// delegate fields, so it is not stored with the asset.
        /// </summary>
        public Action<bool> delg; //技能委托 bool-进门
    }

    public List<Skill> data = new List<Skill>();

    public void Load()
    {
        Init("skill");

        if (isExist)
        {
            while (csvReader.ReadNextRecord())
            {
                Skill sd = new Skill();

                sd.id = ParseIntField("id");
                sd.type = ParseIntField("type");
                sd.param_1 = ParseIntField("param_1");
                sd.param_2 = ParseIntField("param_2");
                sd.final_skill = ParseIntField("final_skill");
                sd.icon = ParseStringField("icon");
                sd.desID = ParseIntField("desID");

                // Rows keep their file order, and no index by id is built.
                data.Add(sd);
            }

            CleanUp();
        }
    }
}
