/*
 * On entering the fly-start state, turns off gravity on the parent's Rigidbody;
 * HLCharacterFlyingEvent turns it back on when its state is left.
 */
using UnityEngine;

public class HLCharacterFlyStartEvent : StateMachineBehaviour
{

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Rigidbody rb = animator.transform.parent.GetComponent<Rigidbody>();
        if (rb)
        {
            rb.useGravity = false;
        }
    }
}
