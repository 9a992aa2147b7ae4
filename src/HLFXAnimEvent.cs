/*
 * Plays the effect named in _FXName through the HLFXController on the child "FX" when the state is
 * entered.
 */
using UnityEngine;

public class HLFXAnimEvent : StateMachineBehaviour {

    public string _FXName;

    private bool _FXPlayed = false;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The flag stops a second play on a re-entry that comes before an exit; exit clears it.
        if (_FXPlayed) return;

        animator.transform.FindChild("FX").GetComponent<HLFXController>().PlayFX(_FXName);
        _FXPlayed = true;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _FXPlayed = false;
    }
}
