/*
 * On entering the idle state, sets the parent's HLMainCharacter status to Normal, if the parent
 * has that component.
 */
using UnityEngine;

public class HLCharacterIdleEvent : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.transform.parent.GetComponent<HLMainCharacter>() != null)
        {
            animator.transform.parent.GetComponent<HLMainCharacter>().stat = HLMainCharacter.HLMainCharStatus.Normal;
        }
    }
}
