using UnityEngine;

/// <summary>
/// Faces the fixed point, then starts the girl's prey action near the clip's end.
/// </summary>
public class HLCharacterStartPreyEvent : StateMachineBehaviour {

    private bool PlayFinished = false;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayFinished = false;
        animator.transform.parent.LookAt(new Vector3(-1, 0, -1));

    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (PlayFinished) return;

        float progress = stateInfo.normalizedTime;

        // Threshold 0.99 fires almost at the end; the flag keeps it to one call per entry.
        if (progress > 0.99)
        {
            PlayFinished = true;
            HLSingleton<HLGameController>.Instance.LittleGirl.GetComponent<HLCharLittleGirl>().PlayPreyAction();

        }
    }
}
