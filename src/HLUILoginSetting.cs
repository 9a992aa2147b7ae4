/*
 * Settings panel for the login screen. Two sliders set the master volume and the background music
 * volume, and each shows a mute icon at zero. The panel also has evaluate and thanks buttons. The
 * volumes are kept in static fields, so they outlast the panel and Init applies them again. Start
 * wires the handlers, applies the stored values, sets the labels after 0.2 seconds and on each
 * language change, then hides the panel.
 */
using UnityEngine;

public class HLUILoginSetting : MonoBehaviour
{
    /// <summary>
    /// 公有静态，方便获取数据
    /// </summary>
    public static float volumeValue = 1f;
    public static float bgmValue = 1f;

    public GameObject closeButton;
    public UISlider volumeSpriteSlider;
    public UISlider bgmVolumeSpriteSlider;
    public GameObject volumeMute;
    public GameObject bgmMute;

    public GameObject evaluateButton;
    public GameObject thanksButton;

    public AudioListener audioListener;
    public AudioSource bgm;

    public UILabel settingLabel;
    public UILabel language;
    public UILabel thanks;
    public UILabel evaluate;

    public GameObject staff;

    // Use this for initialization
    void Start()
    {
        audioListener = Camera.main.GetComponent<AudioListener>();
        AudioSource[] audios = audioListener.GetComponents<AudioSource>();
        // bgm is the first AudioSource on the object that holds the main camera's AudioListener,
        // so component order matters.
        bgm = audios[0];
        UIEventListener.Get(closeButton).onClick = OnClickClose;
        UIEventListener.Get(evaluateButton).onClick = OnClickEvaluate;
        UIEventListener.Get(thanksButton).onClick = OnClickThanks;
        EventDelegate.Set(volumeSpriteSlider.onChange, OnVolumeSpriteSlider);
        EventDelegate.Set(bgmVolumeSpriteSlider.onChange, OnbgmVolumeSpriteSlider);
        Init();
        Invoke("SetLanguage", 0.2f);
        gameObject.SetActive(false);
        // This subscription is removed again in OnDestroy.
        Singleton<LanguageManager>.Instance.LanguageChangeDelegate += SetLanguage;
    }

    void SetLanguage()
    {
        settingLabel.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(4) + "[-]";
        language.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(3) + "[-]";
        thanks.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(2) + "[-]";
        evaluate.text = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(1) + "[-]";
    }

    void OnDestroy()
    {
        Singleton<LanguageManager>.Instance.LanguageChangeDelegate -= SetLanguage;
    }

    private void Init()
    {
        // AudioListener.volume is Unity's global master volume.
        AudioListener.volume = volumeValue;
        volumeSpriteSlider.value = volumeValue;
        // The mute icon is active exactly when the slider is at zero. The same rule holds in the
        // slider handlers.
        if (volumeSpriteSlider.value == 0f)
        {
            volumeMute.SetActive(true);
        }
        else
        {
            volumeMute.SetActive(false);
        }

        bgm.volume = bgmValue;
        bgmVolumeSpriteSlider.value = bgmValue;
        if (bgmVolumeSpriteSlider.value == 0f)
        {
            bgmMute.SetActive(true);
        }
        else
        {
            bgmMute.SetActive(false);
        }
    }

    void OnClickClose(GameObject obj)
    {
        gameObject.SetActive(false);
        // Closing also tells the root UILogIn to show its buttons again.
        this.transform.root.GetComponent<UILogIn>().HideBtns(true, true);
    }
    void OnClickEvaluate(GameObject obj)
    {
        Debug.Log("OnClickEvaluate");
    }
    void OnClickThanks(GameObject obj)
    {
        Debug.Log("OnClickThanks");
        // Creates a copy of the staff object at the scene root and calls Show on its HLStaff.
        GameObject go = Instantiate(staff);
        go.transform.parent = null;
        go.GetComponent<HLStaff>().Show();
    }

    void OnVolumeSpriteSlider()
    {
        AudioListener.volume = volumeSpriteSlider.value;

        // Stored in the static field so that Init restores it the next time the panel starts.
        volumeValue = volumeSpriteSlider.value;
        if (volumeSpriteSlider.value == 0f)
        {
            volumeMute.SetActive(true);
        }
        else
        {
            volumeMute.SetActive(false);
        }
    }

    void OnbgmVolumeSpriteSlider()
    {
        bgm.volume = bgmVolumeSpriteSlider.value;

        bgmValue = bgmVolumeSpriteSlider.value;
        if (bgmVolumeSpriteSlider.value == 0f)
        {
            bgmMute.SetActive(true);
        }
        else
        {
            bgmMute.SetActive(false);
        }
    }
}
