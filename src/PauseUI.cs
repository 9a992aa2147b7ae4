/*
 * Runs the pause screen. Pausing sets timeScale to 0, hides the other top-level UI under the same
 * root, slides in the shade, and shows a random girl line and the stage's portrait. Resuming
 * reverses the tweens and restores the hidden UI; 0.2 s of real time later, Update sets timeScale
 * back to 1. The settings panel's two sliders drive the global listener volume and the two
 * background AudioSources, and write their values back to HLUILoginSetting. The button labels are
 * rebuilt whenever the language changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 暂停UI
/// </summary>
public class PauseUI : MonoBehaviour
{
    /// <summary>
    /// This is an inclusive range of language-string ids; with 1000 and 1029 there are 30 possible
    /// lines.
    /// </summary>
    [Header("小女孩的说话内容的id范围")]
    public int talkStartID = 1000;
    public int talkEndID = 1029;

    public GameObject pauseButton;

    /// <summary>
    /// 暂停的时候弹出界面上所有按键的表格
    /// </summary>
    public GameObject grid;

    /// <summary>
    /// 暂停的时候弹出界面上的继续游戏按键
    /// </summary>
    public GameObject resumeButton;

    /// <summary>
    /// 暂停的时候弹出界面上的设置按键
    /// </summary>
    public GameObject setButton;

    /// <summary>
    /// 暂停的时候弹出界面上的退出游戏按键
    /// </summary>
    public GameObject quitButton;

    /// <summary>
    /// 弹出的窗口。包括了grid，populWindow里的标志等等
    /// </summary>
    public GameObject popUpWindow;

    /// <summary>
    /// 小女孩的说话内容
    /// </summary>
    public UILabel talk;

    /// <summary>
    /// 暂停界面遮罩
    /// </summary>
    public GameObject Shade;

    /// <summary>
    /// 设置界面
    /// </summary>
    public GameObject Settings;

    /// <summary>
    /// 关闭按键
    /// </summary>
    public GameObject closeButton;

    /// <summary>
    /// 音量调节按钮
    /// </summary>
    public UISlider volumeSpriteSlider;

    /// <summary>
    /// 背景音量调节按钮
    /// </summary>
    public UISlider bgmVolumeSpriteSlider;

    /// <summary>
    /// 无声音量音效
    /// </summary>
    public GameObject volumeMute;

    /// <summary>
    /// 无声背景音效
    /// </summary>
    public GameObject bgmMute;

    /// <summary>
    /// 语言方面的设置
    /// </summary>
    public GameObject languageButton;

    /// <summary>
    /// 评价按键
    /// </summary>
    public GameObject evaluateButton;

    /// <summary>
    /// 谢谢按键
    /// </summary>
    public GameObject thanksButton;

    /// <summary>
    /// 暂停的时候ItemAndWeaponUI还是显示的。
    /// </summary>
    public GameObject itemAndWeaponUI;

    public AudioListener audioListener;

    /// <summary>
    /// Start takes these as the first two AudioSources on the main camera's object, so that object
    /// needs at least two.
    /// </summary>
    public AudioSource bgm;
    public AudioSource bgm1;
    public GameObject uiGrid;

    /// <summary>
    /// 这个物体下所有UI都要隐藏
    /// </summary>
    private List<GameObject> needHideUI = new List<GameObject>();
    /// <summary>
    /// Resuming sets this flag, and curTime stamps the moment with realtimeSinceStartup; Update
    /// reads both to restore time after the delay.
    /// </summary>
    private bool isResume;
    private float curTime;

    public GameObject littleSprite;
    public GameObject daddySprite;
    public UILabel settingLabel;
    public UILabel thanks;
    public UILabel evaluate;
    public UILabel language;
    public GameObject gameUI;

    public UILabel progressLabel;

    void Start()
    {
        pauseButton = this.transform.FindChild("pauseButton").gameObject;
        UIEventListener.Get(pauseButton).onClick = this.OnClickPause;

        // This is the first UIGrid found under this object; its parent is used as the pop-up
        // window.
        grid = GetComponentInChildren<UIGrid>().gameObject;
        resumeButton = grid.transform.FindChild("resumeButton").gameObject;
        setButton = grid.transform.FindChild("setButton").gameObject;
        quitButton = grid.transform.FindChild("quitButton").gameObject;

        popUpWindow = grid.transform.parent.gameObject;

        audioListener = Camera.main.GetComponent<AudioListener>();

        AudioSource[] audios = audioListener.GetComponents<AudioSource>();

        bgm = audios[0];
        bgm1 = audios[1];

        UIEventListener.Get(resumeButton).onClick = this.OnClickResume;
        UIEventListener.Get(setButton).onClick = this.OnClickSet;
        UIEventListener.Get(quitButton).onClick = this.OnClickQuit;
        // closeButton, languageButton, evaluateButton, thanksButton and the sliders are not looked
        // up here, so they must be assigned in the inspector.
        UIEventListener.Get(closeButton).onClick = this.OnClickClose;

        UIEventListener.Get(languageButton).onClick = this.OnClickLanguage;
        UIEventListener.Get(evaluateButton).onClick = this.OnClickEvaluate;
        UIEventListener.Get(thanksButton).onClick = this.OnClickThanks;
        EventDelegate.Set(volumeSpriteSlider.onChange, this.OnVolumeSpriteSlider);
        EventDelegate.Set(bgmVolumeSpriteSlider.onChange, this.OnbgmVolumeSpriteSlider);
        popUpWindow.SetActive(false);
        Settings.SetActive(false);

        // Init must come after the AudioSource lookup above because it sets the bgm and bgm1
        // volumes.
        Init();
        SetLanguage();
        // OnDestroy removes this handler, so the language manager stops calling into a destroyed
        // UI.
        LanguageManager.Instance.LanguageChangeDelegate += SetLanguage;
    }

    void SetLanguage()
    {
        settingLabel.text = "[b]" + LanguageManager.Instance.GetLanguageString(4) + "[-]";

        thanks.text = "[b]" + LanguageManager.Instance.GetLanguageString(2) + "[-]";

        evaluate.text = "[b]" + LanguageManager.Instance.GetLanguageString(1) + "[-]";

        language.text = "[b]" + LanguageManager.Instance.GetLanguageString(3) + "[-]";
    }

    void OnDestroy()
    {
        LanguageManager.Instance.LanguageChangeDelegate -= SetLanguage;
    }

    void Init()
    {
        //音量界面
        UnityEngine.AudioListener.volume = HLUILoginSetting.volumeValue;
        //存储数据修改初始进度槽位置
        volumeSpriteSlider.value = HLUILoginSetting.volumeValue;
        // A stored volume of exactly 0 shows the mute icon.
        if (volumeSpriteSlider.value == 0)
        {
            volumeMute.SetActive(true);
        }
        else
        {
            volumeMute.SetActive(false);
        }

        //背景音量界面
        bgm.volume = HLUILoginSetting.bgmValue;
        bgm1.volume = HLUILoginSetting.bgmValue;
        //存储数据修改初始进度槽位置
        bgmVolumeSpriteSlider.value = HLUILoginSetting.bgmValue;
        if (bgmVolumeSpriteSlider.value == 0)
        {
            bgmMute.SetActive(true);
        }
        else
        {
            bgmMute.SetActive(false);
        }
    }

    void Update()
    {
        // realtimeSinceStartup keeps advancing while timeScale is 0, unlike Time.time, so the
        // delay still runs out during a pause.
        if (isResume&&Time.realtimeSinceStartup-curTime>=0.2f)
        {
            isResume = false;
            Resume();
        }
    }

    public void OnClickPause(GameObject obj)
    {
        Time.timeScale = 0;
        HLGameController.Instance.isGamePause = true;
        // Clearing the flag stops a pending resume, from a quick pause-resume-pause, from
        // unfreezing time under this new pause.
        isResume = false;
        popUpWindow.SetActive(true);
        pauseButton.GetComponent<UIButton>().isEnabled = false;
        SetUIActive(false);

        SetTalkContent();

        Shade.SetActive(true);
        itemAndWeaponUI.SetActive(true);
        TweenPosition[] shadeAni = Shade.GetComponentsInChildren<TweenPosition>();
        foreach (var item in shadeAni)
        {
            item.PlayForward();
        }
        pauseButton.SetActive(false);

        // LittleGirlNormal shows the girl's portrait; every other stage shows the daddy portrait.
        if (HLGameController.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal)
        {
            
            littleSprite.SetActive(true);
            daddySprite.SetActive(false);
        }
        else
        {
            
            littleSprite.SetActive(false);
            daddySprite.SetActive(true);
        }

        gameUI.SetActive(false);

        // This shows the section and progress ids; for example, section 2 and progress 3 read
        // "2-3".
        progressLabel.text = UILoadingProgress.sectionID + "-" + UILoadingProgress.progressID;
    }

    /// <summary>
    /// 设置小女孩的对话
    /// </summary>
    void SetTalkContent()
    {
        // The integer Random.Range excludes its upper bound, so the +1 makes talkEndID reachable.
        int talkID = UnityEngine.Random.Range(talkStartID,talkEndID+1);
        talk.text = LanguageManager.Instance.GetLanguageString(talkID);
    }

    private void OnClickResume(GameObject obj)
    {
        // Extra clicks during the 0.2 s delay are ignored.
        if (isResume)
        {
            return;
        }

        TweenPosition[] shadeAni = Shade.GetComponentsInChildren<TweenPosition>();
        foreach (var item in shadeAni)
        {
            item.PlayReverse();
        }
        popUpWindow.SetActive(false);
        pauseButton.GetComponent<UIButton>().isEnabled = true;
        SetUIActive(true);
        pauseButton.SetActive(true);
        itemAndWeaponUI.SetActive(false);
        isResume = true;
        // Time is restored later by Update rather than here, so the game stays frozen for 0.2 s of
        // real time after the panel closes.
        curTime = Time.realtimeSinceStartup;
        gameUI.SetActive(true);
    }

    void Resume()
    {
        Time.timeScale = 1;
        HLGameController.Instance.isGamePause = false;
    }

    private void OnClickSet(GameObject obj)
    {
        Settings.SetActive(true);
        uiGrid.SetActive(false);
    }

    private void OnClickQuit(GameObject obj)
    {
        // timeScale carries over scene loads, so it is set back to 1 before the LogIn scene loads.
        Time.timeScale = 1;
        GameDataManager.Instance.InitData();
        UnityEngine.SceneManagement.SceneManager.LoadScene("LogIn");
    }

    private void OnClickClose(GameObject obj)
    {
        Settings.SetActive(false);
        uiGrid.SetActive(true);
    }

    /// <summary>
    /// 显示或者隐藏当前UI下其他的UI
    /// </summary>
    /// <param name="active"></param>
    void SetUIActive(bool active)
    {
        if (!active)
        {
            // The list is cleared on each pause, so resuming re-shows only the objects hidden this
            // time.
            needHideUI.Clear();
            // The loop walks only the root's direct children. It skips this object, any child with
            // a UICamera, and children already inactive, so those stay inactive after resuming.
            foreach (Transform item in transform.root)
            {
                if (item!=transform&&item.GetComponent<UICamera>()==null&&item.gameObject.activeSelf)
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

    private void OnClickLanguage(GameObject obj)
    {
        Debug.Log("OnClickLanguage");
    }

    private void OnClickEvaluate(GameObject obj)
    {
        Debug.Log("OnClickEvaluate");
    }

    private void OnClickThanks(GameObject obj)
    {
        Debug.Log("OnClickThanks");
    }

    private void OnVolumeSpriteSlider()
    {//修改进度槽的值
        // AudioListener.volume scales all game audio; the value is also stored in
        // HLUILoginSetting, which Init reads on the next Start.
        UnityEngine.AudioListener.volume = volumeSpriteSlider.value;

        //将修改后的值进行保存到HLUILoginSetting
        HLUILoginSetting.volumeValue = volumeSpriteSlider.value;

        if (volumeSpriteSlider.value == 0)
        {
            volumeMute.SetActive(true);
        }
        else
        {
            volumeMute.SetActive(false);
        }
    }

    private void OnbgmVolumeSpriteSlider()
    {
        //将进度槽的值赋值给背景音效
        bgm.volume = bgmVolumeSpriteSlider.value;
        // Both background sources get the same value.
        bgm1.volume = bgmVolumeSpriteSlider.value;
        //将修改后的值进行保存到HLUILoginSetting
        HLUILoginSetting.bgmValue = bgmVolumeSpriteSlider.value;
        if (bgmVolumeSpriteSlider.value == 0)
        {
            bgmMute.SetActive(true);
        }
        else
        {
            bgmMute.SetActive(false);
        }
    }
}
