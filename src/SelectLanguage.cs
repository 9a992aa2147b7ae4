/*
 * Binds a popup list to LanguageManager.CurLanguage: Start selects the entry for the current
 * language, and OnChange writes the chosen entry back.
 */
using UnityEngine;

public class SelectLanguage : MonoBehaviour
{
    UIPopupList popupList;
    /// <summary>
    /// Index 0 means Chinese and index 1 means English; both methods compare against these exact
    /// strings.
    /// </summary>
    string[] languages = new string[] { "简体中文", "English" };
    // Use this for initialization
    void Start()
    {
        popupList = GetComponent<UIPopupList>();

        EventDelegate.Add(popupList.onChange, OnChange);

        // Chinese and ChineseSimplified both select the first entry; any other language leaves the
        // popup unchanged.
        if (LanguageManager.Instance.CurLanguage == SystemLanguage.Chinese || LanguageManager.Instance.CurLanguage == SystemLanguage.ChineseSimplified)
        {
            popupList.value = languages[0];
        }
        else if (LanguageManager.Instance.CurLanguage == SystemLanguage.English)
        {
            popupList.value = languages[1];
        }
    }

    void OnChange()
    {
        if (popupList.value == languages[0])
        {
            // The first entry sets Chinese, not ChineseSimplified.
            LanguageManager.Instance.CurLanguage = SystemLanguage.Chinese;
        }
        else if (popupList.value == languages[1])
        {
            LanguageManager.Instance.CurLanguage = SystemLanguage.English;
        }
    }

    void OnDestroy()
    {
        // popupList is still null if Start never ran, and then the removal is skipped.
        if (popupList)
        {
            EventDelegate.Remove(popupList.onChange, OnChange);
        }
    }

}
