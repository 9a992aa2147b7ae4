/*
 * Wraps the object's TweenScale so callers can play the gold scale-up forward or back. The tween
 * stays disabled until one of them plays it.
 */
using UnityEngine;

public class HLUIGoldScale : MonoBehaviour
{
    TweenScale tweenScale;

    void Awake()
    {
        tweenScale = GetComponent<TweenScale>();
        tweenScale.enabled = false;
    }

    /// <summary>
    /// 金币放大，这是public方法用于外部调用
    /// </summary>
    public void GoldChange()
    {
        tweenScale.PlayForward();
    }

    public void PlayReverse()
    {
        tweenScale.PlayReverse();
    }
}
