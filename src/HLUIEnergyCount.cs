/*
 * Shows the energy gained this round against the level's total, as a fill and as text, so 3 of 12
 * gives 0.25 and "3/12"; it replays a rotation when the controller raises UIStartRoration.
 */
using UnityEngine;

public class HLUIEnergyCount : MonoBehaviour
{
	// Use this for initialization
    public UILabel _text;
    public UISprite _ProgressBar;
    private HLCharLittleGirl _LittleGirl;
    private TweenRotation tween;

    void Awake()
    {
        tween = GetComponent<TweenRotation>();
        _ProgressBar.fillAmount = 0;
    }

    void Start()
    {
        _LittleGirl = HLSingleton<HLGameController>.Instance.LittleGirl.GetComponent<HLCharLittleGirl>();
    }

    // Update is called once per frame
    void Update()
    {
        _ProgressBar.fillAmount = (float)HLSingleton<HLGameController>.Instance._EnergyGainAmountThisRound / (float)HLSingleton<HLGameController>.Instance.EnergyAmountInLevel;
        _text.text = HLSingleton<HLGameController>.Instance._EnergyGainAmountThisRound + "/" + HLSingleton<HLGameController>.Instance.EnergyAmountInLevel;
        if (HLSingleton<HLGameController>.Instance.UIStartRoration)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
            // Clearing the flag makes the rotation play once per request.
            HLSingleton<HLGameController>.Instance.UIStartRoration = false;
        }

    }
}
