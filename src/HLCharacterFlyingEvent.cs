/*
 * Drives the flying state. On entry, if the parent has HLMainCharacter, it moves the parent to
 * layer 18, shows and starts the flying windmill and sets the status to Flying. Flying is set true
 * in every case. On exit it turns gravity back on, after HLCharacterFlyStartEvent turned it off,
 * and puts the parent on layer 16.
 */
using UnityEngine;

public class HLCharacterFlyingEvent : StateMachineBehaviour
{
    HLMainCharacter mainChar;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Cached on entry so that OnStateExit acts on the same character, or does nothing if none
        // was found.
        mainChar = animator.transform.parent.GetComponent<HLMainCharacter>();
        if (mainChar)
        {
            animator.transform.parent.gameObject.layer = 18;
            // Assumes every parent with HLMainCharacter also has HLCharLittleGirl.
            animator.transform.parent.GetComponent<HLCharLittleGirl>().SetFlyWindmillActive(true);
            animator.transform.parent.GetComponent<HLCharLittleGirl>().WindmillFly();

            mainChar.stat = HLMainCharacter.HLMainCharStatus.Flying;

        }
        animator.SetBool("Flying", true);
    }

    private void ZoomInCallBack()
    {
        if (mainChar.Type == HLMainCharacter.HLCharType.LittleGirl)
        {
            HLSingleton<HLCameraController>.Instance.ZoomOut(24.5f, Time.deltaTime * 5);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (mainChar)
        {
            animator.transform.parent.GetComponent<Rigidbody>().useGravity = true ;
            // Sets layer 16 whatever layer the object had before entry.
            animator.transform.parent.gameObject.layer = 16;
        }
    }

}
