/*
 * Decides, for a ranged enemy, when to shoot at, chase or attack the main character, and when to
 * patrol, by setting states on the HLBehaviourAIEnemy on the same object. FixedUpdate has no pause
 * check and decides every 0.25 s. The distance is measured only after that interval has passed. A
 * player who is boxed, flying, in grass or using a hiding item counts as no target. The big daddy
 * stage uses ranged attacks with hysteresis; the little girl stage chases inside radius and
 * switches to Attack at close range.
 */
using UnityEngine;

public class HLRoleAIRangeAttack : MonoBehaviour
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
    /// Used only on the little girl stage, as the closest range at which the enemy still chases.
    /// </summary>
    public float dayAttackDistance = 0.5f;
    /// <summary>
    /// Used only on the big daddy stage, as the range inside which a ranged attack starts.
    /// </summary>
    public float nightAttackDistance = 2f;
    public float maxAttackDistance = 5f;

    private float searchCD = 0.25f;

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

            if (Time.time - updateTime < searchCD)
            {
                return;
            }
            updateTime = Time.time;
            behaviourAI.nextState = true;

            // Because this runs after the interval check, distance stays at its last decision
            // value between decisions.
            distance = Vector3.Distance(target.transform.position, transform.position);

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
            // A running ranged attack continues out to maxAttackDistance, but a new one starts
            // only inside nightAttackDistance. With 5 and 2, a player at 3 keeps the RangeAttack
            // state if it was running and is otherwise chased.
            if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.RangeAttack && distance < maxAttackDistance)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.RangeAttack, target);
            }
            else if (distance < nightAttackDistance)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.RangeAttack, target);
            }
            else
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
            }
        }
        else
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);

            // A nearby player hidden by anything but a box shows a question mark on every decision
            // here.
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
            // Within radius, a player farther than dayAttackDistance is chased. At that distance
            // or closer, for example 0.3 against 0.5, Attack is chosen.
            if (distance > dayAttackDistance) 
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
            else 
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Attack, target);
            canShowMark = true;
            // The exclamation mark is shown on every decision while the player stays engaged.
            enemyHint.ShowExclamatoryMark();
        }
        else
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);

            // Shown only on the first decision after an engaged one, because canShowMark is
            // cleared just after.
            if (distance < radius && player.stat != HLMainCharacter.HLMainCharStatus.InBox && canShowMark)
            {
                enemyHint.ShowQuestionMark();
            }
            canShowMark = false;
        }
    }

}
