/*
 * Clears the animator's BeganExplode bool when this state is left.
 */
using UnityEngine;

public class HLEnemyBeganExplode : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("BeganExplode", false);
    }
}
