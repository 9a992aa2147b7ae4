 /*
  * Sets the animator's AlreadyOutLevel bool to true whenever this state is entered.
  */
 using UnityEngine;
 
 public class HLAnimGrilWin : StateMachineBehaviour {
     public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
     {
         animator.SetBool("AlreadyOutLevel", true);
     }
 }
