/*
 * On entering, moves the animator object 5 units up in local space, with x at 0 and z at 0.12; a y
 * of 0 becomes 5. HLOutBoxEvent moves it back down by 5.
 */
using UnityEngine;

public class HLEnterBoxEvent : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.localPosition = new Vector3(0, animator.transform.localPosition.y+5, 0.12f);
    }
}
