/*
 * Fills a result screen's labels with the stars and gold collected this run, plus the player's
 * total coins and best star count. It also wires two buttons: one runs a cut scene and the other
 * loads the LogIn scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HLUIResultScene_RookieGuide : MonoBehaviour 
{
    public UILabel winLabel;
    public UILabel gameOverLabel;
    public UILabel starLabel;
    public UILabel goldLabel;
    public UILabel allGold;
    public UILabel bestStar;

    public GameObject quitBtn;
    public GameObject menuBtn;

    void Awake()
    {
        UIEventListener.Get(quitBtn).onClick = OnClickQuitBtn;
        UIEventListener.Get(menuBtn).onClick = OnClickMenuBtn;
    }

    public void ShowResult()
    {
        // The bracketed tags are label markup wrapped around each value.
        starLabel.text = "[b]" + CollectionStars.collectionStarsNums + " [-]";
        goldLabel.text = "[b]+" + CollectionGold.collectionGoldNums + " [-]";
        allGold.text = "[b]" + GameDataManager.Instance.PlayerCoin + " [-]";
        bestStar.text = "[b]" + GameDataManager.Instance.BestStar + " [-]";
    }

    void OnClickQuitBtn(GameObject go)
    {
        CutSceneManager.Instance.CutScene();
    }

    void OnClickMenuBtn(GameObject go)
    {
        SceneManager.LoadScene("LogIn");
    }
}
