using UnityEngine;

/// <summary>
/// Switches character once the clip is past 90 percent.
/// </summary>
public class HLCharacterPlayPreyEvent : StateMachineBehaviour {

    /// <summary>
    /// Guards against calling DoSwitchChar on every later frame of the same state; cleared on
    /// each entry, so a later prey switches again.
    /// </summary>
    private bool PlayFinished = false;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayFinished = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (PlayFinished) return;

        float progress = stateInfo.normalizedTime;

        if (progress > 0.9)
        {
            PlayFinished = true;
            HLSingleton<HLGameController>.Instance.DoSwitchChar();
        }
    }
}
