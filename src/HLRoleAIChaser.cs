/*
 * Drives a chasing enemy by choosing a state for the HLBehaviourAIEnemy on the same object: chase
 * the main character, patrol, or show a hint mark. FixedUpdate refreshes the player and the
 * distance on every physics step, but it only takes a new decision once every searchCD seconds.
 * When it does, it sets nextState so the behaviour applies the choice. A player who is in a box,
 * flying, in grass or using a hiding item counts as no target. The stage selects the rule for the
 * decision.
 */
using UnityEngine;

public class HLRoleAIChaser : MonoBehaviour
{
    private float distance;
    private HLBehaviourAIEnemy behaviourAI;
    private GameObject target;
    private HLMainCharacter player;
    private HLEnemyHint enemyHint;
    private bool canShowMark;

    private float updateTime;
    public float radius = 4f;

    /// <summary>
    /// This value is overwritten in FixedUpdate before every use.
    /// </summary>
    private float searchCD = 2f;

    private void Awake()
    {
        behaviourAI = GetComponent<HLBehaviourAIEnemy>();

        Transform hint = transform.Find("Hint");
        if(hint) enemyHint = hint.GetComponent<HLEnemyHint>();
    }

    void Start()
    {
        behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle);
    }

    void FixedUpdate()
    {
        if (behaviourAI.pause) return;

        if (HLGameController.Instance.GameStart && !HLGameController.Instance.isGamePause)
        {

            player = HLGameController.Instance.MainCharacter.GetComponent<HLMainCharacter>();
            target = HLGameController.Instance.MainCharacter;

            if (player.IsDead || HLGameController.Instance.IsWin)
            {
                target = null;
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
                return;
            }

            // Distance is measured before hiding is checked, so the question-mark tests still know
            // how near a hidden player is.
            distance = Vector3.Distance(target.transform.position, transform.position);

            // The decision interval is 0.25 s. It becomes 2 s only when the player is at or beyond
            // radius, the enemy type is not Jump and the stage is LittleGirlNormal. For example, a
            // distance of 5 with radius 4 on that stage waits 2 s between decisions.
            searchCD = 0.25f;
            if (distance < radius) searchCD = 0.25f;
            else if (behaviourAI.objController.enemyType != HLCreature.EnemyType.Jump && HLGameController.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal) searchCD = 2f;

            if (Time.time - updateTime < searchCD)
            {
                return;
            }
            updateTime = Time.time;
            behaviourAI.nextState = true;

            if (player.stat == HLMainCharacter.HLMainCharStatus.InBox || player.stat == HLMainCharacter.HLMainCharStatus.Flying || player.InGrass || player.usedHidingItem)
            {
                target = null;
            }
            if (HLGameController.Instance.Stage == HLGameController.HLGameStage.BigDaddyNormal)
            {
                InBigDaddyStageAI();
            }
            else if (HLGameController.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal)
            {
                InLittleGirlStageAI();
            }
        }
    }

    private void InBigDaddyStageAI()
    {
        // On this stage a visible player is chased at any range.
        if (target != null)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
        }
        else
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);

            if (distance < radius && player.stat != HLMainCharacter.HLMainCharStatus.InBox)
            {
                enemyHint.ShowQuestionMark();
            }
        }
    }

    private void InLittleGirlStageAI()
    {
        if (target != null && distance < radius)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
            // Remembers that this decision chased, so the next decision that loses the player
            // shows a question mark once.
            canShowMark = true;
            enemyHint.ShowExclamatoryMark();
        }
        else
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
            if (distance < radius && player.stat != HLMainCharacter.HLMainCharStatus.InBox && canShowMark)
            {
                enemyHint.ShowQuestionMark();
            }
            canShowMark = false;
        }
    }
}
