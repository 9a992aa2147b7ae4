/*
 * Decides, for a jumping enemy, between chasing the main character, patrolling and showing hint
 * marks, and hands each choice to the HLBehaviourAIEnemy on the same object. The time between
 * decisions comes from the day/night period rather than from distance. On a decision step it sets
 * nextState and treats a player who is boxed, flying, in grass or using a hiding item as having no
 * target. The big daddy stage chases a visible player at any range, while the little girl stage
 * chases only inside radius.
 */
using UnityEngine;

public class HLRoleAIFrog : MonoBehaviour
{    
    private float distance;
    private HLBehaviourAIEnemy behaviourAI;
    private GameObject target;
    private HLMainCharacter player;
    private HLEnemyHint enemyHint;
    private bool canShowMark;

    private float updateTime;

    /// <summary>
    /// Seconds between decisions during any period other than Night. It has no initializer, so a
    /// value of 0 makes every physics step a decision.
    /// </summary>
    public float dayJumpCD;
    public float nightJumpCD;
    public float radius = 4f;

    private float searchCD = 2f;

    private void Awake()
    {
        behaviourAI = GetComponent<HLBehaviourAIEnemy>();

        Transform hint = transform.Find("Hint");
        if (hint) enemyHint = hint.GetComponent<HLEnemyHint>();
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

            // Taken before the hiding check so that a hidden player's distance can still trigger a
            // question mark.
            distance = Vector3.Distance(target.transform.position, transform.position);
            // Night uses nightJumpCD; every other period uses dayJumpCD.
            if (HLDayNightController.Instance._PeriodOfDay == HLDayNightController.PeriodOfDayType.Night) searchCD = nightJumpCD;
            else searchCD = dayJumpCD;

            // updateTime starts at 0, so the first decision waits until Time.time reaches
            // searchCD.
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
        if (target != null)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
        }
        else
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);

            // A nearby player hidden by grass, flight or an item draws a question mark; one in a
            // box does not.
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
            // Records the chase so that losing the player on a later decision shows one question
            // mark.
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
