/*
 * Ends flight. On entry it caches the parent's HLCharLittleGirl. On exit, if one was found, it
 * hides the flying windmill, shows the windmill in her hand and sets her status to Normal. Flying
 * is cleared in every case.
 */
using UnityEngine;

public class HLCharacterFlyEndEvent : StateMachineBehaviour {

    private HLCharLittleGirl littleGirl;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Looked up again on every entry; for characters without HLCharLittleGirl it is null and
        // the visual swap is skipped.
        littleGirl = animator.transform.parent.GetComponent<HLCharLittleGirl>();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (littleGirl) {
            littleGirl.SetFlyWindmillActive(false);
            littleGirl.SetWindmillInHandActive(true);
            // Assumes the parent that has HLCharLittleGirl also has HLMainCharacter.
            animator.transform.parent.GetComponent<HLMainCharacter>().stat = HLMainCharacter.HLMainCharStatus.Normal;
        }
		animator.SetBool("Flying", false);
    }
}
