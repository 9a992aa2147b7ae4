/*
 * Runs a rotation tween lasting twice HLDayNightController_3's _DayLength, but only after
 * GameController1.startTime turns true and only while the game is not paused; until then the tween
 * stays disabled as Awake leaves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimePanel_3 : MonoBehaviour
{
    public TweenRotation tweenRotation;
    void Awake()
    {
        tweenRotation = GetComponentInChildren<TweenRotation>();
        tweenRotation.duration = HLSingleton<HLDayNightController_3>.Instance._DayLength * 2;
        tweenRotation.enabled = false;
    }

    void Start()
    {

    }

    void Update()
    {
        if (HLSingleton<GameController1>.Instance.startTime)
        {
            if (HLSingleton<GameController1>.Instance.isGamePause)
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
