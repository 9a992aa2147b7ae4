/*
 * Shows a sliding star counter. AddStar adds i to a shared static count and to the dungeon result
 * tally, restarts the real-time stay timer and slides the panel in. Update refreshes the label and
 * slides the panel back after stayTime seconds with no new stars. Scale plays the optional scale
 * tween. Destroying the panel zeroes both the star and the gold dungeon tallies.
 */
using UnityEngine;

public class CollectionStars : MonoBehaviour {

    public UILabel label;
    public static int collectionStarsNums = 0;

    private static bool isInStayStatus = false;
    public float stayTime = 2f;
    private static float curTime = 0;
    private static TweenPosition tweenPosition;
    private static TweenScale tweenScale;

    void Awake()
    {
        tweenPosition = this.GetComponentInChildren<TweenPosition>();
        tweenPosition.enabled = false;
        tweenScale = this.GetComponentInChildren<TweenScale>();
        if (tweenScale)
        {
            tweenScale.enabled = false;
        }
    }

    void Start()
    {
        this.Invoke("Init", 0.2f);
        label = transform.FindChild("Label").GetComponent<UILabel>();
        label.text = string.Empty + 0;
    }

    void Init()
    {
        tweenPosition.from = transform.localPosition;
        tweenPosition.to = transform.localPosition - new Vector3(GetComponent<UISprite>().width - 10, 0, 0);
    }

    void Update()
    {
        if (isInStayStatus)
        {
            label.text = string.Empty + collectionStarsNums;
            if (Time.realtimeSinceStartup - curTime >= stayTime)
            {
                isInStayStatus = false;
                tweenPosition.PlayReverse();
            }
        }
    }

    public static void AddStar(int i = 1)
    {
        collectionStarsNums += i;
        isInStayStatus = true;
        curTime = Time.realtimeSinceStartup;
        tweenPosition.PlayForward();

        string leaderBoardID = Singleton<GameCenterManager>.Instance.leaderboardID1;
        // Reports the stored leaderboard value plus the whole running count, not just i; e.g. a
        // stored 50 and a count of 3 report 53.
        Singleton<GameCenterManager>.Instance.ReportScore(leaderBoardID, Singleton<GameCenterManager>.Instance.GetLeaderBoardData(leaderBoardID) + collectionStarsNums);
        HLUIResultScene.curDungeonCollectionStarsNums += i;
    }

    public static void Scale()
    {
        // tweenScale stays null when no child has one, and then Scale does nothing.
        if (tweenScale)
        {
            tweenScale.PlayForward();
        }
    }

    void OnDestroy()
    {
        HLUIResultScene.curDungeonCollectionStarsNums = 0;
        HLUIResultScene.curDungeonCollectionGoldNums = 0;
    }

}
