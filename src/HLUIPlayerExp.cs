/*
 * Shows the player's level and experience progress, recomputed every frame from GameDataManager.
 * LvUpDelegate plays a scale pulse when the level rises.
 */
using UnityEngine;

public class HLUIPlayerExp : MonoBehaviour
{
    UISprite prog;
    UILabel label;
    TweenScale tweenScale;

    int curExp;
    int maxExp;

    void Start()
    {
        prog = transform.Find("ExpProgress").GetComponent<UISprite>();
        label = transform.Find("Label").GetComponent<UILabel>();
        tweenScale = GetComponent<TweenScale>();
        tweenScale.enabled = false;
        SetExpPercent();
        Singleton<GameDataManager>.Instance.LvUpDelegate += LvUp;
    }

    /// <summary>
    /// 每帧刷新经验进度条比例
    /// </summary>
    void Update()
    {
        SetExpPercent();
    }
    /// <summary>
    /// 设置经验百分比.
    /// </summary>
    void SetExpPercent()
    {
        curExp = Singleton<GameDataManager>.Instance.Exp;
        //当前LV对应的表格Size应该是所需要升级的size
        maxExp = Singleton<TableDataManager>.Instance.GetLevelUpData.data[Singleton<GameDataManager>.Instance.Lv - 1].exp;
        // Multiplying by 1.0f keeps the division in float, so 30 of 120 gives a fill of 0.25
        // instead of 0.
        float percent = curExp * 1.0f / maxExp;
        prog.fillAmount = percent;
        label.text = string.Empty + Singleton<GameDataManager>.Instance.Lv;
    }

    public void TweenScalePlay()
    {
        tweenScale.PlayForward();
    }

    public void TweenScalePlayReverse()
    {
        tweenScale.PlayReverse();
    }

    void LvUp()
    {
        TweenScalePlay();
    }
    void OnDestroy()
    {
        // Removes the handler added in Start.
        Singleton<GameDataManager>.Instance.LvUpDelegate -= LvUp;
    }
}
