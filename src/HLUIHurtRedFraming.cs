/*
 * Plays the object's TweenColor forward each time the game controller reports that the player was
 * hurt, and Hide plays it back. The tween starts disabled.
 */
using UnityEngine;

public class HLUIHurtRedFraming : MonoBehaviour
{
    TweenColor tweenColor;

    void Start()
    {
        tweenColor = GetComponent<TweenColor>();
        tweenColor.enabled = false;
        HLSingleton<HLGameController>.Instance.playerHurtDelegate += ShowRedFraming;
    }

    /// <summary>
    /// Player受伤后，显示屏幕红色variation
    /// </summary>
    void ShowRedFraming()
    {
        tweenColor.PlayForward();
    }

    public void Hide()
    {
        tweenColor.PlayReverse();
    }
}
