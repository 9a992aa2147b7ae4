/*
 * Shows a description tip the first time each item is gained. The tip pauses the game and hides
 * the other UI until it is closed. Start hides the label and background and subscribes GainItem to
 * the game controller's gain event. GainItem checks the saved list of items already shown, records
 * and saves the new id, then fills and shows the tip. Update allows a tap to close the tip after
 * touchCloseTime seconds and closes it by itself after autoCloseTime. Both ways of closing unpause
 * the game, restore the hidden UI and turn off anyKeyNext.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HLUIGainItemTips : MonoBehaviour
{
    private List<HLItemController.HLItemID> alreadyUseItem = new List<HLItemController.HLItemID>();
    private UILabel label;
    private UISprite bg;
    private float curTime;
    public float touchCloseTime =2.0f;

    private bool canClose;

    public float autoCloseTime = 5.0f;

    public AnyKeyNext anyKeyNext;

    //记录需要隐藏和恢复的UI
    List<GameObject> needHideUI = new List<GameObject>();

    void Start()
    {
        label = transform.FindChild("describeLabel").GetComponent<UILabel>();
        bg = transform.FindChild("Spritebg").GetComponent<UISprite>();
        UIEventListener.Get(bg.gameObject).onClick = OnClicked;
        label.enabled = false;
        bg.enabled = false;
        HLSingleton<HLGameController>.Instance.gainItemDelegate += GainItem;
    }

    void GainItem(HLItemController.HLItemID itemId)
    {
        // Each call takes the current saved list. An id already in it was shown before, so nothing
        // happens.
        alreadyUseItem = Singleton<GameDataManager>.Instance.GainItemInfoRead.alreadyUseItem;
        if (!alreadyUseItem.Contains(itemId)){
            HLSingleton<HLGameController>.Instance.isGamePause = true;
            SetUIActive(false);
            anyKeyNext.gameObject.SetActive(true);
            alreadyUseItem.Add(itemId);
            // The list is assigned back before ModifyGainItemInfo so that the saved data holds the
            // new id.
            Singleton<GameDataManager>.Instance.GainItemInfoRead.alreadyUseItem = alreadyUseItem;
            //按照约定通知GameData
            Singleton<GameDataManager>.Instance.ModifyGainItemInfo();
            int itemTableId = HLItemController.GetItemDataId(itemId);
            ShowItemDescribe(itemTableId);
        }        
    }

    void SetUIActive(bool active)
    {
        if (!active)
        {
            needHideUI.Clear();
            // Only direct children of the root are hidden. This tip's own object, any child with a
            // UICamera and children that are already inactive are skipped, so restoring turns back
            // on only what was turned off here.
            foreach (Transform child in transform.root)
            {
                if (child != transform && child.GetComponent<UICamera>() == null && child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(false);
                    needHideUI.Add(child.gameObject);
                }
            }
        }
        else
        {
            foreach (GameObject needShow in needHideUI)
            {
                needShow.SetActive(true);
            }
        }
    }

    void ShowItemDescribe(int id)
    {
        // The shop table is zero-based while item data ids start at 1, so id 3 reads data[2].
        ShopData.ShopItemData data = Singleton<TableDataManager>.Instance.GetShopData.data[id - 1];
        string name = Singleton<LanguageManager>.Instance.GetLanguageString(data.nameID);
        string des = Singleton<LanguageManager>.Instance.GetLanguageString(data.desID);
        label.text = "[b]" + name + "：" + des + "[-]";
        label.enabled = true;
        bg.enabled = true;
        // Both timers in Update measure from this time.
        curTime = Time.time;
    }

    void Update()
    {
        // With the defaults of 2 and 5, taps start to work just after 2 seconds and the tip closes
        // by itself just after 5 seconds.
        if (label.enabled && (Time.time - curTime > touchCloseTime))
        {
            canClose = true;
        }
        // The auto close ends the tip as a tap does: unpaused, the hidden UI back, anyKeyNext off.
        if (label.enabled && (Time.time - curTime > autoCloseTime))
        {
            HLSingleton<HLGameController>.Instance.isGamePause = false;
            SetUIActive(true);
            anyKeyNext.gameObject.SetActive(false);
            label.enabled = false;
            bg.enabled = false;
            canClose = false;
        }
    }

    void OnClicked(GameObject go)
    {
        // Taps made before canClose is set are ignored.
        if (canClose)
        {
            HLSingleton<HLGameController>.Instance.isGamePause = false;
            SetUIActive(true);
            anyKeyNext.gameObject.SetActive(false);
            label.enabled = false;
            bg.enabled = false;
            canClose = false;
        }
    }
}
