/*
 * Finishes the leave-box animation. On exit it clears AlreadyInBox. If the parent is an
 * HLMainCharacter, it either starts the prey action or sets the status to OutBox, restores the
 * shadow light, enables movement and recentres the animator object.
 */
using UnityEngine;

public class HLOutBoxAnimEvent : StateMachineBehaviour {
    
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("AlreadyInBox", false);
		if(animator.transform.parent.GetComponent<HLMainCharacter>() != null)
        {
            // A character in StartPrey keeps that status and goes on to the little girl's
            // StartPreyAction; this assumes the parent has HLCharLittleGirl.
            if (animator.transform.parent.GetComponent<HLMainCharacter>().stat == HLMainCharacter.HLMainCharStatus.StartPrey)
            {
                animator.transform.parent.GetComponent<HLCharLittleGirl>().StartPreyAction();
            }
            else
                animator.transform.parent.GetComponent<HLMainCharacter>().stat = HLMainCharacter.HLMainCharStatus.OutBox;

            HLCharShadow charShadow = HLSingleton<HLReplay>.Instance.LittleGirlShadow.GetComponent<HLCharShadow>();
            charShadow.spotLight.SetActive(true);
            charShadow.SetLightIntensity(charShadow.lightIntensity);

            HLSingleton<HLGameController>.Instance.EnableCharMovement();
            // Sets the local offset to zero instead of reversing the +5 from HLEnterBoxEvent step
            // by step.
            animator.transform.localPosition = Vector3.zero;        
        }
	}
}
