/*
 * Brackets the spawn animation. On entry it marks the creature as playing an animation that cannot
 * be interrupted, pauses the day/night cycle and turns the character toward the camera. On exit it
 * reverses both, starts the game, marks the character born and out of the box, and for LittleGirl
 * shows the star image from the current time.
 */
using UnityEngine;

public class HLCharacterSpawnEvent : StateMachineBehaviour {
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.GetComponentInParent<HLCreature>().UninterruptableAnimationPlayStart(stateInfo);
        HLSingleton<HLDayNightController>.Instance.Pause();

        Vector3 lookAtPosition = HLSingleton<HLCameraController>.Instance.transform.position;
        // Zeroing y aims at the camera's ground-level point. For a camera at (3, 10, -8) the
        // target is (3, 0, -8), so a character standing near y = 0 turns without tilting.
        lookAtPosition.y = 0;
        animator.transform.parent.LookAt(lookAtPosition);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        // Passes the same kind of state info as the entry call, which closes the uninterruptible
        // period opened there.
        animator.transform.GetComponentInParent<HLCreature>().UninterruptableAnimationPlayFinished(stateInfo);
        HLSingleton<HLGameController>.Instance.GameStart = true;
        HLSingleton<HLDayNightController>.Instance.Resume();
        animator.transform.GetComponentInParent<HLMainCharacter>().IsBorn = true;
        animator.transform.GetComponentInParent<HLMainCharacter>().stat = HLMainCharacter.HLMainCharStatus.OutBox;

        if (animator.transform.GetComponentInParent<HLMainCharacter>().Type == HLMainCharacter.HLCharType.LittleGirl)
        {
            animator.transform.GetComponentInParent<HLCharLittleGirl>().SetStarImageVisible(true);
            // Time.time at the moment of exit is stored as the star image's starting time.
            animator.transform.GetComponentInParent<HLCharLittleGirl>().SetStarImageLiftTime(Time.time);
        }
 
    }
}
