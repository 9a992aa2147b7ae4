/*
 * Plays a character leaving the level. On entry the parent turns toward a fixed point. On exit the
 * next step depends on the character type: LittleGirl hands over to BigDaddy, and BigDaddy ends
 * the level with a win.
 */
using UnityEngine;

public class HLCharacterOutLevelEvent : StateMachineBehaviour {
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {        
        // LookAt takes a world position, so the facing depends on where the character stands
        // relative to (-1, 0, -1).
        animator.transform.parent.LookAt(new Vector3(-1, 0, -1));        
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (animator.transform.parent.GetComponent<HLMainCharacter>() == null)
        { 
            return;
        };

        if (animator.transform.parent.GetComponent<HLMainCharacter>().Type == HLMainCharacter.HLCharType.LittleGirl)
        {
            // She is deactivated first; then the game controller's MainCharacter, assumed to carry
            // HLCharBigDaddy, starts its own exit.
            animator.transform.parent.gameObject.SetActive(false);
            HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLCharBigDaddy>().OutLevelAction();
        }
        else if (animator.transform.parent.GetComponent<HLMainCharacter>().Type == HLMainCharacter.HLCharType.BigDaddy)
        {
            // A BigDaddy leaving the level ends it through Win; other types do nothing.
            HLSingleton<HLGameController>.Instance.Win();
        }
    }
}
