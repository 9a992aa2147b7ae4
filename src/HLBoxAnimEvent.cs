/*
 * On entering the in-box state, sets AlreadyInBox, marks the parent's HLMainCharacter as InBox if
 * there is one, and clears Flying.
 */
using UnityEngine;

public class HLBoxAnimEvent : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("AlreadyInBox", true);
        // The Animator is on a child object; the character component is on its parent.
        HLMainCharacter mainChar = animator.transform.parent.GetComponent<HLMainCharacter>();
        if (mainChar) {
            mainChar.stat = HLMainCharacter.HLMainCharStatus.InBox;

        }
        animator.SetBool("Flying", false);
    }

}
