/*
 * On entering the idle state, marks the parent's enemy AI as no longer underground.
 */
using UnityEngine;

public class HLEnemyIdleEvent : StateMachineBehaviour {


    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        HLBehaviourAIEnemy enemy = animator.transform.parent.GetComponent<HLBehaviourAIEnemy>();
        enemy.underGround = false;
    }
}
