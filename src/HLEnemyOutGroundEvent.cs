/*
 * On entering the surfacing state, re-enables the parent's BoxCollider, which HLEnemyBurrowEvent
 * disabled. On exit it clears the UnderGround bool and the AI's underGround flag.
 */
using UnityEngine;

public class HLEnemyOutGroundEvent : StateMachineBehaviour
{


    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.parent.GetComponent<BoxCollider>().enabled = true;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("UnderGround", false);
        HLBehaviourAIEnemy enemy = animator.transform.parent.GetComponent<HLBehaviourAIEnemy>();
        enemy.underGround = false;
    }
}
