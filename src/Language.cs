/*
 * Loads the "Language" CSV table into data, one LanguageTypeData per row with an id and its
 * Chinese and English text. Rows are read through the base class Init and CleanUp. An empty text
 * cell logs an error but is still added.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// 语言对照表
/// 说明：
/// 1.动态类字符串语言可按照如下设定进行替换：{A:B}=表示C在配置表的B字段中查到一个A
/// 2.奖励道具可以通过{reward_*}进行替换
/// </summary>
public class Language : TableDataBase
{
    [Serializable]
    public class LanguageTypeData
    {
        public int id;

        [Header("汉语")]
        public string china;

        [Header("英语")]
        public string english;
    }

    public List<LanguageTypeData> data = new List<LanguageTypeData>();


    public void Load()
    {
        Init("Language");
        if (isExist)
        {
            while (csvReader.ReadNextRecord())
            {
                LanguageTypeData td = new LanguageTypeData();
                td.id = ParseIntField("id");
                td.china = ParseStringField("china");
                td.english = ParseStringField("english");
                // No lookup by id is built, and the list keeps its file order.
                data.Add(td);
            }
            CleanUp();
        }
    }
}
