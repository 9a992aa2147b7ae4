/*
 * Shows one modal prompt with either Yes/No buttons or a single Ok button. Show stores a callback
 * and two context objects. Whichever button is clicked hides the box and calls the callback with
 * true (Yes, Ok) or false (No), plus the same two objects. A later Show replaces the pending
 * callback and context.
 */
using UnityEngine;
using System;

public class MessageBox : HLSingleton<MessageBox>
{
    public enum MessageBoxType
    {
        YesNo,
        Ok,
    }

    [SerializeField]
    private UILabel contentLabel;

    [SerializeField]
    private GameObject yesNoRoot;
    [SerializeField]
    private GameObject yesBtn;
    [SerializeField]
    private GameObject NoBtn;

    [SerializeField]
    private GameObject okBtn;
    [SerializeField]
    private UILabel okLabel;

    /// <summary>
    /// The context from Show is only handed back to the callback; this class never reads it.
    /// </summary>
    private UnityEngine.Object uObj;
    private object sObj;
    private Action<bool, UnityEngine.Object, object> resultDelegate;

    void Start()
    {
        MessageBox mb = MessageBox.Instance;

        // The handlers are attached before the object is deactivated below, so the box starts
        // hidden until Show activates it.
        UIEventListener.Get(yesBtn).onClick = this.OnClickYes;
        UIEventListener.Get(NoBtn).onClick = this.OnClickNo;
        UIEventListener.Get(okBtn).onClick = this.OnClickOk;

        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // This runs on every activation, so the Ok text follows the current language each time the
        // box appears.
        okLabel.text = LanguageManager.Instance.GetLanguageString(145);//"确定"
    }

    /// <summary>
    /// 点击了确认
    /// </summary>
    /// <param name="go"></param>
    void OnClickYes(GameObject go)
    {
        // The box is hidden before the callback runs, so a callback that calls Show again leaves
        // the new prompt visible.
        gameObject.SetActive(false);
        if (resultDelegate != null)
        {
            resultDelegate(true, uObj, sObj);
        }
    }

    /// <summary>
    /// 点击了取消
    /// </summary>
    /// <param name="go"></param>
    void OnClickNo(GameObject go)
    {
        gameObject.SetActive(false);
        if (resultDelegate != null)
        {
            resultDelegate(false, uObj, sObj);
        }
    }

    /// <summary>
    /// 点击了确认，MessageBoxType是OK时调用
    /// </summary>
    /// <param name="go"></param>
    void OnClickOk(GameObject go)
    {
        gameObject.SetActive(false);
        if (resultDelegate != null)
        {
            resultDelegate(true, uObj, sObj);
        }
    }

    /// <summary>
    /// 点击了关闭
    /// </summary>
    /// <param name="go"></param>
    void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
        if (resultDelegate != null)
        {
            resultDelegate(false, uObj, sObj);
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="content">提示内容</param>
    /// <param name="t">MessageBox类型</param>
    /// <param name="resultCallBack">回调函数</param>
    /// <param name="uObj"></param>
    /// <param name="sObj"></param>
    public void Show(string content, MessageBoxType t, Action<bool, UnityEngine.Object, object> resultCallBack, 
        UnityEngine.Object uObj = null, object sObj = null)
    {
        gameObject.SetActive(true);

        contentLabel.text = content;

        // Each type sets both button groups, so a previous Yes/No layout does not carry over into
        // an Ok prompt.
        if (t == MessageBoxType.YesNo)
        {
            yesNoRoot.SetActive(true);
            okBtn.SetActive(false);
        }
        else if (t == MessageBoxType.Ok)
        {
            yesNoRoot.SetActive(false);
            okBtn.SetActive(true);
        }

        this.uObj = uObj;
        this.sObj = sObj;
        resultDelegate = resultCallBack;
    }
}
