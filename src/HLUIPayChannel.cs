/*
 * Payment channel picker. The Alipay button calls pay on the Android activity with the bill's
 * name, description and price, then records the bill id as ChargeId. Tapping the black background
 * closes the panel and clears isInBuying on MyIAPManager.
 */
using UnityEngine;

public class HLUIPayChannel : MonoBehaviour
{
    public GameObject alipay;
    public GameObject weixin;
    public GameObject closeBtn;
    public GameObject blackBg;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(alipay).onClick = OnClickAlipay;
        UIEventListener.Get(weixin).onClick = OnClickWeiXin;
        UIEventListener.Get(blackBg).onClick = OnClickClose;
    }

    void OnClickAlipay(GameObject go)
    {
        Debug.Log("----on click alipay");
        // Reaches the static nActivity field of the activity class through Unity's
        // AndroidJavaClass, so this path needs an Android build.
        AndroidJavaClass jPlayer = new AndroidJavaClass("com.telterio.meet.UnityPlayerNativeActivity");
        AndroidJavaObject jo = jPlayer.GetStatic<AndroidJavaObject>("nActivity");
        jo.Call("pay", Singleton<GameDataManager>.Instance.billInfo.name,
            Singleton<GameDataManager>.Instance.billInfo.des,
            Singleton<GameDataManager>.Instance.billInfo.price
        );


        Singleton<GameDataManager>.Instance.ChargeId = Singleton<GameDataManager>.Instance.billInfo.id;
    }

    void OnClickWeiXin(GameObject go)
    {

    }

    void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
        blackBg.SetActive(false);
        Singleton<MyIAPManager>.Instance.isInBuying = false;
    }
}
