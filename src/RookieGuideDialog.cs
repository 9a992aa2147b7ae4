/*
 * Tutorial popup built on NGUI. Start finds the background with its label and icon, hides the
 * background and routes clicks on it to Hide. Show fills in the text and shows the background.
 * Hide hides it and runs HideDelegate, so a caller learns when the player dismissed it.
 */
using UnityEngine;
using System;

/// <summary>
/// 新手引导弹窗，记录的是Label的Text
/// </summary>
public class RookieGuideDialog : MonoBehaviour
{
    public UILabel contentLabel;
    public UISprite iconSprite;

    private Transform bg;

    public Action HideDelegate;


    // Use this for initialization
	void Start () {
        // bg is set only here, so Show and Hide work only after Start has run.
        bg = this.transform.FindChild("Spritebg");
        contentLabel = bg.FindChild("contentLabel").GetComponent<UILabel>();
        iconSprite = bg.FindChild("iconSprite").GetComponent<UISprite>();
        bg.gameObject.SetActive(false);
        UIEventListener.Get(bg.gameObject).onClick = OnClick;
	}

    private void OnClick(GameObject obj)
    {
        Debug.Log("click");
        Hide();

    }
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    public void Show(string content, string icon = null)
    {
        if (string.IsNullOrEmpty(content))
        {
            Debug.LogError("content is null!");
            return;
        }
        bg.gameObject.SetActive(true);
        contentLabel.text = content;
        // An empty icon keeps whatever sprite was shown before.
        if (!string.IsNullOrEmpty(icon))
        {
            iconSprite.spriteName = icon;
        }
    }

    public void Show(int languageTableID, string icon = null)
    {
        bg.gameObject.SetActive(true);
        // The text comes from the language table, wrapped in NGUI bold markup. Unlike the string
        // overload, this one does no empty check.
        contentLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(languageTableID) + "[-]";
        if (!string.IsNullOrEmpty(icon))
        {
            iconSprite.spriteName = icon;
        }
    }

    public void Hide()
    {
        bg.gameObject.SetActive(false);
        if (HideDelegate != null)
        {
            HideDelegate();
        }
    }
}
