/*
 * Decides, for a short-range enemy, between chasing the main character, patrolling and showing
 * hint marks, and hands each choice to the HLBehaviourAIEnemy on the same object. On every physics
 * step it reloads the player and distance. It acts only once every searchCD seconds, and each
 * acting step sets nextState. A boxed, flying, in-grass or item-hidden player counts as no target.
 * The big daddy stage chases any visible player, while the little girl stage chases only inside
 * radius, which defaults to 2.
 */
using UnityEngine;

public class HLRoleAISnail : MonoBehaviour
{
    
    private float distance;
    private HLBehaviourAIEnemy behaviourAI;
    private GameObject target;
    private HLMainCharacter player;
    private HLEnemyHint enemyHint;
    private bool canShowMark;

    private float updateTime;
    public float radius = 2f;

    /// <summary>
    /// Replaced in FixedUpdate on every step before it is read.
    /// </summary>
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

            // Kept as the real distance even when the player then turns out to be hidden, so the
            // question-mark tests use it.
            distance = Vector3.Distance(target.transform.position, transform.position);

            // The interval is 0.25 s, or 2 s when the player is at or beyond radius, the enemy
            // type is not Jump and the stage is LittleGirlNormal. For example, at distance 3 with
            // radius 2 on that stage, decisions come every 2 s.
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
        if (target != null)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
        }
        else
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);

            // Within radius, any hiding other than a box gives a question mark on every decision.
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
            // Lets the first decision that loses the player show a single question mark.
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
            // Cleared on every non-chasing decision, so the question mark appears at most once per
            // lost chase.
            canShowMark = false;
        }
    }
}
