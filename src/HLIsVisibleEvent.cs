/*
 * When this state is left, clears KeepDisvisible and sets the character's status to IsVisible. It
 * then turns the little girl's shadow spotlight on at its stored intensity and re-enables
 * character movement.
 */
using UnityEngine;

public class HLIsVisibleEvent : StateMachineBehaviour {



    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("KeepDisvisible", false);
        animator.transform.parent.GetComponent<HLMainCharacter>().stat = HLMainCharacter.HLMainCharStatus.IsVisible;

        HLCharShadow charShadow = HLSingleton<HLReplay>.Instance.LittleGirlShadow.GetComponent<HLCharShadow>();
        charShadow.spotLight.SetActive(true);
        // Applies the shadow's stored lightIntensity again through SetLightIntensity.
        charShadow.SetLightIntensity(charShadow.lightIntensity);

        HLSingleton<HLGameController>.Instance.EnableCharMovement();
        
	}
}
