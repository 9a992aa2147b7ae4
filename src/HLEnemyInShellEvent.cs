/*
 * On entry, sets AlreadyInShell and the enemy's isInShell flag; HLEnemyOutShellEvent clears both.
 */
using UnityEngine;

public class HLEnemyInShellEvent : StateMachineBehaviour {


    private HLEnemy enemy;
    

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("AlreadyInShell", true);
        // Unlike the out-shell event there is no null check, so an HLEnemy must be on this object
        // or above it.
        enemy = animator.transform.GetComponentInParent<HLEnemy>();
        enemy.isInShell = true;
    }
}
