/*
 * On entering, clears AlreadyInShell and, if an HLEnemy is found, its isInShell flag, undoing
 * HLEnemyInShellEvent.
 */
using UnityEngine;

public class HLEnemyOutShellEvent : StateMachineBehaviour {


	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("AlreadyInShell", false);
        HLEnemy enemy = animator.transform.GetComponentInParent<HLEnemy>();
        if (enemy) {
            enemy.isInShell = false;
        }
    }
}
