using UnityEngine;

public class UninterratableAnimEvent : StateMachineBehaviour
{
    /// <summary>
    /// Marks the uninterruptable flag on the character's animator for as long as this state plays.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<CharLittleGirl>().UninterruptableAnimationPlayStart(stateInfo);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clearing the flag is skipped when the character is dead, so the flag stays set after
        // death.
        animator.GetComponentInParent<CharLittleGirl>().UninterruptableAnimationPlayFinished(stateInfo);
    }
}
