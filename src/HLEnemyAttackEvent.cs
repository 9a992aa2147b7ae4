/*
 * Hooks an enemy attack state; its exit handler does nothing.
 */
using UnityEngine;

public class HLEnemyAttackEvent : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
