using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerDeathAnimEvent : StateMachineBehaviour
{
    /// <summary>
    /// State machine behaviours can be shared across uses of the state, so this flag can fire only
    /// once per instance.
    /// </summary>
    bool deathNotified = false;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public CharLittleGirl litteGirl;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (litteGirl == null)
        {
            litteGirl = animator.GetComponentInParent<CharLittleGirl>();
        }
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (deathNotified) return;
        var normalizedTime = stateInfo.normalizedTime;
        // Death triggers near the end of the animation, once more than 95 percent of it has
        // played.
        if (normalizedTime > 0.95)
        {
            deathNotified = true;
            litteGirl.Death();
        }
    }
}
