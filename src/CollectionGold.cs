/*
 * Shows a sliding gold counter. The static AddGold raises a shared count and the dungeon result
 * tally, slides the panel in and restarts a timer. Update then keeps the label current until
 * stayTime seconds of real time pass with no new gold, and slides the panel back. The tweens and
 * the timer are static, so AddGold acts on the instance that woke last and needs one to have woken
 * first. The tween endpoints are set 0.2 s after Start.
 */
using UnityEngine;

public class CollectionGold : MonoBehaviour {

    public UILabel label;
    public static int collectionGoldNums = 0;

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
        // The slide distance is the sprite width minus 10, e.g. a 100-wide sprite moves 90 units
        // left.
        tweenPosition.to = transform.localPosition - new Vector3(GetComponent<UISprite>().width - 10, 0, 0);
    }

    void Update()
    {
        if (isInStayStatus)
        {
            label.text = string.Empty + collectionGoldNums;
            // Uses real time, so the panel still slides back while Time.timeScale is 0.
            if (Time.realtimeSinceStartup - curTime >= stayTime)
            {
                isInStayStatus = false;
                tweenPosition.PlayReverse();
            }
        }
    }

    public static void AddGold()
    {
        ++collectionGoldNums;
        isInStayStatus = true;
        curTime = Time.realtimeSinceStartup;
        tweenPosition.PlayForward();
        HLUIResultScene.curDungeonCollectionGoldNums += 1;
    }
}
