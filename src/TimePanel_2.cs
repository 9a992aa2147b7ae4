/*
 * Drives a clock panel's tweens. Awake sets the rotation tween to last two day lengths, disables
 * both tweens and hides the panel. After GameController's startTime flag is set, Update enables
 * the scale tween and runs the rotation tween only while the game is not paused. Update runs only
 * after the panel is activated again.
 */
using UnityEngine;

public class TimePanel_2 : MonoBehaviour {

    public TweenScale tweenScale;
    public TweenRotation tweenRotation;
    // Use this for initialization
    void Awake () {
        tweenScale = this.GetComponentInChildren<TweenScale>();
        tweenRotation = this.GetComponentInChildren<TweenRotation>();
        // HLDayNightController_2 must already be available when this Awake runs.
        tweenRotation.duration = HLSingleton<HLDayNightController_2>.Instance._DayLength * 2;
        tweenScale.enabled = false;
        tweenRotation.enabled = false;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        if (HLSingleton<GameController>.Instance.startTime)
        {
            tweenScale.enabled = true;
            if (HLSingleton<GameController>.Instance.isGamePause)
            {
                tweenRotation.enabled = false;
            }
            else
            {
                tweenRotation.enabled = true;
            }
        }
	}
}
