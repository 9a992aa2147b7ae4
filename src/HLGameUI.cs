/*
 * Root of the in-game UI. Awake finds the character panels under this object, pairs item IDs with
 * sprites, and registers the stamina panel in a tag lookup; Start hooks game and replay events and
 * draws the gold count. Other code reaches it through the singleton to switch between the two
 * characters' panels, fetch item sprites or registered panels, open the shop, skill choice or
 * results, and hide and then restore groups of child panels. SetUIActive keeps a list of what it
 * hid, so a later call can bring back exactly those panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 游戏内UI根结点
/// </summary>
public class HLGameUI : HLSingleton<HLGameUI> {
    public enum UIType
    {
        android,
        PC
    };
    /// <summary>
	/// 目标指示
	/// </summary>
	public HLObjectIndicator TargetIndicator;
    /// <summary>
    /// 主斗人和妹子的ui
    /// </summary>
    private Dictionary<string, GameObject> UIDict;

    #region 各种ui部件
    public GameObject pauseUI;
    public GameObject UIBigDaddy;
    public GameObject UILittleGirl;
    public GameObject UIStamina;
    public GameObject UISelectSkill;
    public GameObject flyLine;
    public GameObject itemShop;
    public GameObject UIResult;
    public GameObject UIExp;
    public GameObject UIHeart;
    /// <summary>
    /// 放置被触发的次序
    /// </summary>
    public List<HLItemController.HLItemID> _ItemConfigList;
    /// <summary>
    /// 与_ItemConfigList对应
    /// </summary>
    public List<Sprite> _ItemSpriteConfigList;
    /// <summary>
    /// Built in Awake from the two public lists, so lookups work only after Awake has run.
    /// </summary>
    private Dictionary<HLItemController.HLItemID, Sprite> _ItemSpriteConfigDict;
    public GameObject screenMaskPanel;
    public GameObject restartBtn;
    public GameObject goldInfo;
    public GameObject playerRecoveryUI;
    public bool itemShopIsOpen = false;
    public System.Action closeShopDelegate;
    UILabel goldLabel;
    #endregion

    public UIType type;

    /// <summary>
    /// Filled by a hide call of SetUIActive and replayed by the next show call.
    /// </summary>
    private List<GameObject> needHideUI = new List<GameObject>();
	// Use this for initialization
	void Awake () {
        // On PC the whole root is switched off here; the rest of Awake still runs, but Unity holds
        // Start back until the object is activated again.
        if (type == UIType.PC)
        {
            this.gameObject.SetActive(false);
        }
        pauseUI = transform.FindChild("PauseUI").gameObject;
        UIBigDaddy = transform.FindChild("UIBigDaddy").gameObject;
        UILittleGirl = transform.FindChild("UILittleGirl").gameObject;
        // goldInfo is not looked up like the panels above, so it has to be assigned in the
        // inspector before Awake.
        goldLabel = goldInfo.transform.Find("Label").GetComponent<UILabel>();
        
        _ItemSpriteConfigDict = new Dictionary<HLItemController.HLItemID, Sprite>();
        // Pairs the lists by index, so the third ID gets the third sprite; the sprite list must be
        // at least as long, and a repeated ID makes Dictionary.Add throw.
        for (int i = 0; i < _ItemConfigList.Count; ++i)
        {
            _ItemSpriteConfigDict.Add(_ItemConfigList[i], _ItemSpriteConfigList[i]);
        }

        // This first registration also creates UIDict; a null UIStamina is refused with a warning
        // and leaves the lookup unset.
        RegistUI("UIStamina", UIStamina);

        if (screenMaskPanel)
        {
            screenMaskPanel.gameObject.SetActive(true);
        }
	}

    void Start()
    {
        HLSingleton<HLGameController>.Instance.littleGirlEnterFinishDelegate += EnterFinish;
        // Hides the whole UI root while a reverse replay plays and shows it again when the replay
        // ends.
        HLSingleton<HLReplay>.Instance.StartInverseReplayCallBack += StartInverseReplay;
        HLSingleton<HLReplay>.Instance.FinishInverseReplayCallback += FinishInverseReplay;
        UpdateGoldLabel();
    }

    void StartInverseReplay()
    {
        this.gameObject.SetActive(false);
    }

    void FinishInverseReplay()
    {
        this.gameObject.SetActive(true);
    }

    void EnterFinish()
    {
       StartCoroutine( Show(0.5f));
    }

    IEnumerator Show(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    void OnDestroy()
    {
    }

    public void ShowSelectSkillUI()
    {
        // Once the game is won, the skill choice is skipped and the results screen opens instead.
        if (!Singleton<CutSceneManager>.Instance.IsGameWin)
        {
            UISelectSkill.SetActive(true);
        }
        else
        {
            ShowResultUI();
        }
    }

    public Sprite GetItemSpriteByID(HLItemController.HLItemID ID)
    {
        // Unknown IDs give null rather than throwing, so callers must check the sprite.
        if (!_ItemSpriteConfigDict.ContainsKey(ID))
        {
            return null;
        }
        return _ItemSpriteConfigDict[ID];
    }
    /// <summary>
    /// 切换主角
    /// </summary>
    /// <param name="type"></param>
    public void SwitchUI(HLMainCharacter.HLCharType type)
    {
        //显示控制主角的ui，隐藏其他ui
        if (type == HLMainCharacter.HLCharType.BigDaddy)
        {
            UIBigDaddy.SetActive(true);
            UILittleGirl.SetActive(false);
        }
        else if (type == HLMainCharacter.HLCharType.LittleGirl)
        {
            UIBigDaddy.SetActive(false);
            UILittleGirl.SetActive(true);
        }
    }
    /// <summary>
    /// 获取ui
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public GameObject GetUI(string tag)
    {
        // A missing tag logs a warning and returns null; UIDict must already exist, which the
        // first successful RegistUI ensures.
        if (tag == string.Empty || !UIDict.ContainsKey(tag))
        {
            Debug.LogWarning("UI " + tag + " not found!");
            return null;
        }

        return UIDict[tag];
    }
    /// <summary>
    /// 注册ui
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="UI"></param>
    public void RegistUI(string tag, GameObject UI)
    {
        if (tag == string.Empty || UI == null)
        {
            Debug.LogWarning("UI " + tag + " regist failed!");
            return;
        }

        if (UIDict == null)
        {
            UIDict = new Dictionary<string, GameObject>();
        }
        // A tag already in use is replaced, so the newest panel wins.
        if (UIDict.ContainsKey(tag))
        {
            UnregistUI(tag);
        }

        UIDict.Add(tag, UI);
    }
    /// <summary>
    /// 反注册ui
    /// </summary>
    /// <param name="tag"></param>
    public void UnregistUI(string tag)
    {
        // Removing a tag that is not there only logs a warning.
        if (UIDict.ContainsKey(tag))
        {
            UIDict.Remove(tag);
        }

        else
        {
            Debug.LogWarning("UI " + tag + " already Unregisted!");
        }
    }

    /// <summary>
    /// Hiding turns off each active child without a UICamera and records it, sparing t unless isAll
    /// is set; showing turns back on only the recorded ones. Example: with children A active, B
    /// inactive and a camera, hiding records A only, and showing re-enables A while B stays off.
    /// </summary>
    public void SetUIActive(bool active, bool isAll = false, Transform t = null)
    {
        if (!active)
        {
            // Clearing here means only the latest hide pass is restored; the list is kept after a
            // show, so a second show re-enables the same panels.
            needHideUI.Clear();
            foreach (Transform item in transform)
            {
                if (isAll)
                {
                    if (item.GetComponent<UICamera>() == null && item.gameObject.activeSelf)
                    {
                        item.gameObject.SetActive(false);
                        needHideUI.Add(item.gameObject);
                    }
                }
                else if (item != t && item.GetComponent<UICamera>() == null && item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(false);
                    needHideUI.Add(item.gameObject);
                }
            }
        }
        else
        {
            foreach (var item in needHideUI)
            {
                item.SetActive(true);
            }
        }
    }

    public void ShowItemShop()
    {
        itemShop.SetActive(true);
        itemShopIsOpen = true;
    }

    public void ShowResultUI()
    {
        UIResult.SetActive(true);
        // UIResult must carry an HLUIResultScene component.
        UIResult.GetComponent<HLUIResultScene>().ShowResult();
    }

    public void UpdateGoldLabel()
    {
        // The [b] and [-] tags are NGUI markup that make the coin count bold.
        goldLabel.text = "[b]" + GameDataManager.Instance.PlayerCoin + " [-]";
        // Also tells the label's HLUIGoldScale that the value changed.
        goldLabel.transform.GetComponent<HLUIGoldScale>().GoldChange();
    }
}
