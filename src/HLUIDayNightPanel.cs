/*
 * Day and night dial: the ball's rotation tween runs for twice the controller's round time and
 * pauses during pause, win or game over. Stars show at night, and each switch to night plays a
 * zoom that grows and then shrinks back.
 */
using UnityEngine;

public class HLUIDayNightPanel : MonoBehaviour  
{
    public UISprite dayNightBall;
    public GameObject star;
	private TweenRotation tween;
    private TweenScale ts;
    void Awake()
    {
        tween = dayNightBall.GetComponent<TweenRotation>();
        ts = GetComponent<TweenScale>();
        EventDelegate.Set(ts.onFinished, OnFinish);
        ts.enabled = false;
        HLSingleton<HLDayNightController>.Instance.changeNightDelegate += Zoom;
    }

    void OnFinish()
    {
        // After the reverse run ends at from, the tween stops; after the forward run it plays
        // backward, so one Zoom makes a full pulse.
        if (ts.value == ts.from)
        {
            ts.enabled = false;
        }
        else
        {
            ts.PlayReverse();
        }
    }

    void Start()
    {
        //与主角的移动速度相吻合
        tween.duration = HLSingleton<HLDayNightController>.Instance._RoundTime * 2;
    }

    public void Zoom()
    {
        ts.enabled = true;
        ts.PlayForward();

    }

    void Update()
    {
        if (HLSingleton<HLDayNightController>.Instance.GetPaused() || HLSingleton<HLGameController>.Instance.IsWin || HLSingleton<HLGameController>.Instance.IsGameOver || HLSingleton<HLGameController>.Instance.isGamePause)
        {
            tween.Pause();
        }
        else
        {
            tween.Resume();
        }

        if (HLSingleton<HLDayNightController>.Instance._PeriodOfDay == HLDayNightController.PeriodOfDayType.Night)
        {
            star.SetActive(true);
        }
        else
        {
            star.SetActive(false);
        }
    }
}
