/*
 * On entering, sets KeepDisvisible and marks the parent character as Disvisible; HLIsVisibleEvent
 * undoes both when its state is left.
 */
using UnityEngine;

public class HLKeepDisvisibleEvent : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("KeepDisvisible", true);
        
		animator.transform.parent.GetComponent<HLMainCharacter>().stat = HLMainCharacter.HLMainCharStatus.Disvisible;
    }
}
