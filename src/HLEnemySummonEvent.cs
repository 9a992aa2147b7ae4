using UnityEngine;

/// <summary>
/// Triggers a single summon at 95 percent of the clip, once each time the state plays.
/// </summary>
public class HLEnemySummonEvent : StateMachineBehaviour
{
    private bool summonNotified;

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (summonNotified) return;

        float progress = stateInfo.normalizedTime;

        if (progress > 0.95)
        {
            summonNotified = true;
            animator.transform.GetComponentInParent<HLBehaviourAIEnemy>().AISummon();
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        summonNotified = false;
    }
}
