/*
 * Splits each loop of the jump clip into phases by two inspector fractions, prog1 and prog2.
 * Before prog1 the enemy aims, between them it moves, and after prog2 the jump is ended. Entry
 * caches the parent's enemy AI, which the later callbacks use.
 */
using UnityEngine;
using System;

public class HLEnemyJumpEvent : StateMachineBehaviour
{
    public float prog1, prog2;
    private float speed;
    private HLEnemy enemy;
    private HLBehaviourAIEnemy behaviour;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        behaviour = animator.transform.parent.GetComponent<HLBehaviourAIEnemy>();
        speed = behaviour.jumpSpeed;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Keeps only the fractional part so the phases repeat each loop. With prog1 0.2 and prog2
        // 0.8, normalizedTime 1.5 gives 0.5 and runs AIJumping.
        double progress = stateInfo.normalizedTime - Math.Truncate(stateInfo.normalizedTime);

        // A value exactly at prog1 or at prog2 calls nothing that frame.
        if (progress < prog1)
        {
            behaviour.JumpLookAt();
        }else if (progress > prog1 && progress < prog2)
        {
            behaviour.AIJumping();
        }

        // A separate check, so JumpEnd runs on every frame past prog2 and again at exit.
        if (progress > prog2)
        {
            behaviour.JumpEnd();
        }

    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Ends the jump even when the state is left before prog2.
        behaviour.JumpEnd();
    }
}
