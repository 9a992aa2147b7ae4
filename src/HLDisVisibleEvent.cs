/*
 * Clears Flying when the state is entered; the per-frame update does nothing.
 */
using UnityEngine;

public class HLDisvisibleEvent : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("Flying", false);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
	}
}
