/*
 * Clears IsPopping when this state is left, as HLItemSphereAnimator.PostPop does.
 */
using UnityEngine;

public class HLSphereAnimEvent : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsPopping", false);
    }
}
