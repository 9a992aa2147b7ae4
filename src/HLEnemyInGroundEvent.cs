/*
 * Sets UnderGround when this state is entered; HLEnemyOutGroundEvent clears it on exit.
 */
using UnityEngine;

public class HLEnemyInGroundEvent : StateMachineBehaviour {


    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("UnderGround", true);
    }
}
