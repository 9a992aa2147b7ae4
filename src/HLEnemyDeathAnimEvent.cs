/*
 * Pairs an uninterruptible start on HLEnemy at entry with one death report to HLCreature, sent
 * either at 90 percent or when the state is left.
 */
using UnityEngine;

/// <summary>
/// Notifies death near the clip's end, or on exit if the state is left early; once per entry.
/// </summary>
public class HLEnemyDeathAnimEvent : StateMachineBehaviour {

    private bool deathNotified;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        deathNotified = false;
        HLEnemy enemy = animator.transform.GetComponentInParent<HLEnemy>();
        if (enemy)
        {
            enemy.UninterruptableAnimationPlayStart(stateInfo);
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (deathNotified) return;

        // normalizedTime counts from 0 at the start of the clip; a 2 second clip passes 0.9 at
        // about 1.8 seconds.
        float progress = stateInfo.normalizedTime;

        if (progress > 0.9)
        {
            deathNotified = true;
            animator.transform.GetComponentInParent<HLCreature>().DieAnimPlayFinished();
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Covers a state left before 0.9, so each entry reports exactly once.
        if (!deathNotified)
            animator.transform.GetComponentInParent<HLCreature>().DieAnimPlayFinished();
    }
}
