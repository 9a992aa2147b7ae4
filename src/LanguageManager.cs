using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言管理：当前语言和 Language 表里的文字。
/// Current language and the texts of the Language table. The language starts from the saved
/// choice, else GameData.defaultLanguage, else the system language; a choice is saved in
/// PlayerPrefs and announced through LanguageChangeDelegate.
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
    private const string CurLanguageKey = "CurLanguage";

    private SystemLanguage curLanguage;

    /// <summary>
    /// Ids already reported as missing, so a label refreshed every frame logs once.
    /// </summary>
    private HashSet<int> missingIds = new HashSet<int>();

    /// <summary>
    /// 切换语言时通知界面刷新文字。Raised after CurLanguage is set.
    /// </summary>
    public Action LanguageChangeDelegate;

    public LanguageManager()
    {
        SystemLanguage saved;
        GameData gameData = Singleton<TableDataManager>.Instance.GetGameData;
        if (PlayerPrefs.HasKey(CurLanguageKey) && Enum.TryParse(PlayerPrefs.GetString(CurLanguageKey, string.Empty), out saved))
        {
            curLanguage = saved;
        }
        else if (gameData != null)
        {
            curLanguage = gameData.defaultLanguage;
        }
        else
        {
            curLanguage = Application.systemLanguage;
        }
    }

    /// <summary>
    /// 当前语言。Chinese 和 ChineseSimplified 都显示中文，其他语言显示英文。
    /// Chinese and ChineseSimplified show the china texts, any other language the english ones.
    /// </summary>
    public SystemLanguage CurLanguage
    {
        get { return curLanguage; }
        set
        {
            curLanguage = value;
            PlayerPrefs.SetString(CurLanguageKey, value.ToString());
            if (LanguageChangeDelegate != null)
            {
                LanguageChangeDelegate();
            }
        }
    }

    /// <summary>
    /// 按 id 取当前语言的文字；表里没有这个 id 时记录错误并返回 id 本身。
    /// The text of the Language row with this id in the current language. An unknown id (or a
    /// missing table) is logged as an error and shown as the id itself.
    /// </summary>
    public string GetLanguageString(int id)
    {
        Language language = Singleton<TableDataManager>.Instance.GetLanguageData;
        if (language != null)
        {
            for (int i = 0; i < language.data.Count; i++)
            {
                Language.LanguageTypeData row = language.data[i];
                if (row.id == id)
                {
                    if (curLanguage == SystemLanguage.Chinese || curLanguage == SystemLanguage.ChineseSimplified)
                    {
                        return row.china;
                    }
                    return row.english;
                }
            }
        }

        if (missingIds.Add(id))
        {
            Debug.LogError("LanguageManager: no Language row with id " + id);
        }
        return id.ToString();
    }
}
