using UnityEngine;

/// <summary>
/// Notifies death near the clip's end, and again on exit if the state is left early.
/// </summary>
public class HLEnemyDeathAnimEvent : StateMachineBehaviour {

    private bool deathNotified;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        HLEnemy enemy = animator.transform.GetComponentInParent<HLEnemy>();
        if (enemy)
        {
            enemy.UninterruptableAnimationPlayStart(stateInfo);
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (deathNotified) return;

        float progress = stateInfo.normalizedTime;

        // Past 90 percent the death counts as finished; the flag stops repeated calls within the
        // state.
        if (progress > 0.9)
        {
            deathNotified = true;
            animator.transform.GetComponentInParent<HLCreature>().DieAnimPlayFinished();
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Runs even after the update call, so DieAnimPlayFinished may be called twice.
        animator.transform.GetComponentInParent<HLCreature>().DieAnimPlayFinished();
    }
}
