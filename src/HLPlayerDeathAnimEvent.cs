/*
 * Reports a player death once, near the end of the death clip, to the game controller with the
 * character's type. Entry clears the flag; exit does nothing.
 */
using UnityEngine;

public class HLPlayerDeathAnimEvent : StateMachineBehaviour {

    private bool deathNotified;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        deathNotified = false;

    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (deathNotified) return;

        float progress = stateInfo.normalizedTime;

        // If the state is left before 95 percent, no report is sent for that entry.
        if (progress > 0.95)
        {
            // Set before the component check, so a parent without HLMainCharacter is not retried
            // on later frames.
            deathNotified = true;
            if (animator.transform.parent.GetComponent<HLMainCharacter>() != null)
            {
                HLSingleton<HLGameController>.Instance.PlayerDied(animator.transform.parent.GetComponent<HLMainCharacter>().Type);
            }
        }
        
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
