/*
 * Brackets a state with HLCreature's uninterruptible start and finish calls, passing the state
 * info to each.
 */
using UnityEngine;

public class HLUninterratableAnimEvent : StateMachineBehaviour {

    private float _TransitionTime;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.transform.GetComponentInParent<HLCreature>())
        {
            animator.transform.GetComponentInParent<HLCreature>().UninterruptableAnimationPlayStart(stateInfo);
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Looked up again instead of cached; with no HLCreature above the animator, neither call
        // is made.
        if (animator.transform.GetComponentInParent<HLCreature>())
        {
            animator.transform.GetComponentInParent<HLCreature>().UninterruptableAnimationPlayFinished(stateInfo);
        }
    }
}
