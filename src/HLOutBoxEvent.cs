/*
 * On exit from the leave-box state, handles three character types checked in order,
 * HLMainCharacter, CharLittleGirl_2 and BigDaddy_2. Only the first type found is handled. For each
 * it clears AlreadyInBox, lowers the animator object and hides the box.
 */
using UnityEngine;

public class HLOutBoxEvent : StateMachineBehaviour {

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.transform.parent.GetComponent<HLMainCharacter>() != null)
        {
            animator.SetBool("AlreadyInBox", false);
            // Reverses HLEnterBoxEvent's +5: a y of 5 goes back to 0, x is set to 0 and z stays at
            // 0.12.
            animator.transform.localPosition = new Vector3(0, animator.transform.localPosition.y - 5, 0.12f);
            animator.transform.parent.GetComponent<HLMainCharacter>().SetBoxActive(false);
        }
        else if (animator.transform.parent.GetComponent<CharLittleGirl_2>() != null)
        {
            animator.SetBool("AlreadyInBox", false);
            animator.transform.localPosition = new Vector3(0, animator.transform.localPosition.y - 5, 0.12f);
            animator.transform.parent.GetComponent<CharLittleGirl_2>().SetBoxActive(false);
        }
        else if (animator.transform.parent.GetComponent<BigDaddy_2>() != null)
        {
            animator.SetBool("AlreadyInBox", false);
            animator.transform.localPosition = new Vector3(0, animator.transform.localPosition.y - 5, 0.12f);
            animator.transform.parent.GetComponent<BigDaddy_2>().SetBoxActive(false);
        }
    }
}
