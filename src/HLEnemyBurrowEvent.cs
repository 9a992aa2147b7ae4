/*
 * When the burrow state is left, marks the parent's enemy AI as underground and disables its
 * BoxCollider.
 */
using UnityEngine;

public class HLEnemyBurrowEvent : StateMachineBehaviour {

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        HLBehaviourAIEnemy enemy = animator.transform.parent.GetComponent<HLBehaviourAIEnemy>();
        // HLEnemyIdleEvent and HLEnemyOutGroundEvent reset this flag; HLEnemyOutGroundEvent
        // re-enables the collider.
        enemy.underGround = true;
		animator.transform.parent.GetComponent<BoxCollider>().enabled = false;

	}
}
