/*
 * Drives the little girl's main action from a press-and-hold button and swaps the button sprite
 * depending on whether she carries stars.
 */
using UnityEngine;

public class HLUIInteractButton : MonoBehaviour
{
    bool pointerDown;
    bool isClick;
    float clickFre;
    HLCharLittleGirl littleGirl;

    public string flySpriteName;
    public string putDownSpriteName;
    UISprite btnSprite;

    void Awake()
    {
        UIEventListener.Get(gameObject).onPress = OnPointerPress;
        littleGirl = HLSingleton<HLGameController>.Instance.LittleGirl.GetComponent<HLCharLittleGirl>();
        btnSprite = GetComponent<UISprite>();
    }

    void Update()
    {
        // Runs every frame. Any carried star shows putDownSpriteName; none shows flySpriteName.
        if (littleGirl.curCarryStarNums > 0)
        {
            btnSprite.spriteName = putDownSpriteName;
        }
        else
        {
            btnSprite.spriteName = flySpriteName;
        }
    }

    void OnPointerPress(GameObject go, bool state)
    {
        pointerDown = state;
        // A press made while she is recovering from exhaust is handled as a release.
        if (pointerDown && !littleGirl.GetIsRecoveringFromExhaust())
        {
            OnPointerDown();
        }
        else
        {
            OnPointerUp();
        }
    }
    public void OnPointerDown()
    {
        // A press within 0.2 seconds of the last accepted one is ignored. isClick is set for every
        // accepted press, so OnPointerUp calls StopNormalAction only after one.
        if (Time.time - clickFre < 0.2f)
        {
            return;
        }
        clickFre = Time.time;
        isClick = true;
        if (!littleGirl.IsHiding && HLSingleton<HLInputController>.Instance.InputEnabled)
        {
            littleGirl.NormalAction();
        }
    }

    public void OnPointerUp()
    {
        if (isClick)
        {
            isClick = false;
            littleGirl.StopNormalAction();
        }
    }
}
