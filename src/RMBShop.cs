/*
 * A gold purchase panel with four tiles, each buying a fixed gold pack. MyIAPManager's shared
 * isInBuying flag makes further tile clicks return at once until it is cleared, which this class
 * does on close. On iPhone, a tile calls PurchaseCurrency with the pack's product and reports a
 * charge request through TDGAVirtualCurrency. On Android, a tile opens the pay panel and stores a
 * BillInfo built from the GameData tables.
 */
using UnityEngine;

public class RMBShop : MonoBehaviour
{
    public UILabel goldLabel;
    public GameObject goldShading01;
    public GameObject goldShading02;
    public GameObject goldShading03;
    public GameObject goldShading04;

    public GameObject closeButton;
    public UILabel goldsNums1;
    public UILabel goldsNums2;
    public UILabel goldsNums3;
    public UILabel goldsNums4;

    public UILogIn login;

    public GameObject payPanel;
    public GameObject payBlackBg;

    void Start()
    {
        UIEventListener.Get(goldShading01).onClick = OnClickGold1;
        UIEventListener.Get(goldShading02).onClick = OnClickGold2;
        UIEventListener.Get(goldShading03).onClick = OnClickGold3;
        UIEventListener.Get(goldShading04).onClick = OnClickGold4;

        UIEventListener.Get(closeButton).onClick = OnClickCloseBtn;

        // The pay panel and its black background start hidden, and showPayPanel shows them
        // together.
        payPanel.SetActive(false);
        payBlackBg.SetActive(false);
    }

    void OnEnable()
    {
        // These texts are refreshed on every enable, so they follow the current language and
        // MyIAPManager's current pack sizes.
        goldLabel.text = "[b]" + LanguageManager.Instance.GetLanguageString(141) + "[-]";//金币
        goldsNums1.text = "[b]" + MyIAPManager.Instance.addGolds1 + "[-]";//小字
        goldsNums2.text = "[b]" + MyIAPManager.Instance.addGolds2 + "[-]";
        goldsNums3.text = "[b]" + MyIAPManager.Instance.addGolds3 + "[-]";
        goldsNums4.text = "[b]" + MyIAPManager.Instance.addGolds4 + "[-]";

    }

    void showPayPanel()
    {
        payPanel.SetActive(true);
        payBlackBg.SetActive(true);
    }

    void OnClickGold1(GameObject go)
    {
        if (MyIAPManager.Instance.isInBuying)
        {
            return;
        }
        // The flag is set before the platform branch and stays set until OnClickCloseBtn clears
        // it.
        MyIAPManager.Instance.isInBuying = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            MyIAPManager.Instance.PurchaseCurrency(MyIAPManager.Instance.golds_60);
            // The call passes the current order id, a name of the gold count followed by "金币", the
            // fixed amount 6 with currency code CNY, the gold count, and the string "AppStore".
            TDGAVirtualCurrency.OnChargeRequest(MyIAPManager.Instance.GetCurOrderID(), MyIAPManager.Instance.addGolds1 + "金币", 6, "CNY", MyIAPManager.Instance.addGolds1, "AppStore");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            showPayPanel();

            // Tiles are numbered from 1, but the GameData arrays start at 0, so id 1 reads
            // RMB_Gold[0] and goldPrice[0].
            int id = 1;
            GameData game = TableDataManager.Instance.GetGameData;
            // The gold text fills both the second and third BillInfo arguments, and the price is
            // passed as a string.
            GameDataManager.Instance.billInfo = new GameDataManager.BillInfo(id, game.RMB_Gold[id - 1] + "金币", game.RMB_Gold[id - 1] + "金币", game.goldPrice[id - 1].ToString());
        }
        
    }

    void OnClickGold2(GameObject go)
    {
        if (MyIAPManager.Instance.isInBuying)
        {
            return;
        }
        MyIAPManager.Instance.isInBuying = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This tile follows the same flow as the first, using the golds_180 product, addGolds2
            // and an amount of 18.
            MyIAPManager.Instance.PurchaseCurrency(MyIAPManager.Instance.golds_180);
            TDGAVirtualCurrency.OnChargeRequest(MyIAPManager.Instance.GetCurOrderID(), MyIAPManager.Instance.addGolds2 + "金币", 18, "CNY", MyIAPManager.Instance.addGolds2, "AppStore");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            showPayPanel();
            int id = 2;
            GameData game = TableDataManager.Instance.GetGameData;
            GameDataManager.Instance.billInfo = new GameDataManager.BillInfo(id, game.RMB_Gold[id - 1] + "金币", game.RMB_Gold[id - 1] + "金币", game.goldPrice[id - 1].ToString());
        }
        
    }

    void OnClickGold3(GameObject go)
    {
        if (MyIAPManager.Instance.isInBuying)
        {
            return;
        }
        MyIAPManager.Instance.isInBuying = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This tile uses the golds_300 product, addGolds3 and an amount of 30.
            MyIAPManager.Instance.PurchaseCurrency(MyIAPManager.Instance.golds_300);
            TDGAVirtualCurrency.OnChargeRequest(MyIAPManager.Instance.GetCurOrderID(), MyIAPManager.Instance.addGolds3 + "金币", 30, "CNY", MyIAPManager.Instance.addGolds3, "AppStore");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            showPayPanel();
            int id = 3;
            GameData game = TableDataManager.Instance.GetGameData;
            GameDataManager.Instance.billInfo = new GameDataManager.BillInfo(id, game.RMB_Gold[id - 1] + "金币", game.RMB_Gold[id - 1] + "金币", game.goldPrice[id - 1].ToString());
        }

    }

    void OnClickGold4(GameObject go)
    {
        if (MyIAPManager.Instance.isInBuying)
        {
            return;
        }
        MyIAPManager.Instance.isInBuying = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This tile uses the golds_600 product, addGolds4 and an amount of 60.
            MyIAPManager.Instance.PurchaseCurrency(MyIAPManager.Instance.golds_600);
            TDGAVirtualCurrency.OnChargeRequest(MyIAPManager.Instance.GetCurOrderID(), MyIAPManager.Instance.addGolds4 + "金币", 60, "CNY", MyIAPManager.Instance.addGolds4, "AppStore");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            showPayPanel();
            int id = 4;
            GameData game = TableDataManager.Instance.GetGameData;
            // With id 4, this reads the fourth entries, RMB_Gold[3] and goldPrice[3].
            GameDataManager.Instance.billInfo = new GameDataManager.BillInfo(id, game.RMB_Gold[id - 1] + "金币", game.RMB_Gold[id - 1] + "金币", game.goldPrice[id - 1].ToString());
        }

    }

    void OnClickCloseBtn(GameObject go)
    {
        // HideBtns(true, true) is called on the login UI only when its ability shop is inactive.
        if (!login.abilityShop.activeSelf)
        {
            login.HideBtns(true, true);
        }
        this.gameObject.SetActive(false);
        // Clearing the flag lets the next tile click start a new purchase.
        MyIAPManager.Instance.isInBuying = false;
    }

}
