/*
 * Controls an ambushing enemy that chases the main character, moves to grass, and from grass
 * charges and jumps at a nearby player. FixedUpdate first advances any charge through BeganCharge
 * and takes no decisions while the WolfJump state lasts. Otherwise every 0.2 s it sets nextState
 * and runs InLittleGirlStageAI, whatever the stage. A charge starts in CheckCanCharge and is timed
 * in BeganCharge through curChargeTime.
 */
using UnityEngine;

public class HLRoleAIWolf : MonoBehaviour
{


    /// <summary>
    /// Time.time at which the wind-up began; hidden steps do not reset it.
    /// </summary>
    private float curChargeTime;

    private float distance;
    private HLBehaviourAIEnemy behaviourAI;
    private GameObject target;
    private HLMainCharacter player;
    private HLEnemyHint enemyHint;
    private bool canShowMark;

    private float updateTime;
    public float radius = 4f;
    public float stopRadius = 6f;

    /// <summary>
    /// The distance from the InGrass state at which a charge starts.
    /// </summary>
    public float rushAtRadius = 1.5f;
    public float chargeTime = 1f;


    private float searchCD = 0.2f;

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

        // Runs before the jump guard, so a wind-up keeps being timed and aimed on every physics
        // step.
        BeganCharge();

        if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.WolfJump)
        {
            return;
        }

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

            // Measured before the interval check, so it is current on every step.
            distance = Vector3.Distance(target.transform.position, transform.position);

            if (Time.time - updateTime < searchCD)
            {
                return;
            }
            updateTime = Time.time;
            behaviourAI.nextState = true;

            if (PlayerIsHide()) target = null;

            // Every decision goes through this routine.
            InLittleGirlStageAI();
        }
    }



    private bool PlayerIsHide()
    {
        // In-grass players are not hidden from this enemy; a Disvisible player is.
        if (
                player.stat == HLMainCharacter.HLMainCharStatus.InBox ||
                player.stat == HLMainCharacter.HLMainCharStatus.Disvisible ||
                player.stat == HLMainCharacter.HLMainCharStatus.Flying ||
                player.usedHidingItem
            )
        {
            return true;
        }
        return false;
    }

    private void InBigDaddyStageAI()
    {
        if (target != null)
        {
            if (distance < radius)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
            }
        }
        else
        {
            if (behaviourAI.GetStat() != HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.InGrass)
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.FindGrass, target);

            if (distance < stopRadius && player.stat != HLMainCharacter.HLMainCharStatus.InBox)
            {
                enemyHint.ShowQuestionMark();
            }
        }
    }

    private void InLittleGirlStageAI()
    {
        if (target != null)
        {
            // A chase drops to FindGrass beyond stopRadius and skips the charge check for that
            // decision. Since a chase starts only inside radius, with 4 and 6 a player at 5 keeps
            // being chased once the chase has begun.
            if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase && distance > stopRadius)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.FindGrass, target);
                return;
            }

            // InGrass and Charge match neither branch and are left unchanged. Only CheckCanCharge
            // moves the wolf on from InGrass, and a charge is not restarted from here.
            if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.FindGrass || behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle)
            {
                if (distance < radius)
                {
                    behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
                    canShowMark = true;
                    enemyHint.ShowExclamatoryMark();
                }
                else
                {
                    behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.FindGrass, target);
                }
            }
            CheckCanCharge();
        }
        else
        {
            // Only Chase or Idle are switched, so a wolf already in grass or charging keeps that
            // state.
            if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase || behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.FindGrass, target);
            }
            // The question mark uses stopRadius rather than radius, and shows only on the first
            // decision after a chase.
            if (distance < stopRadius && player.stat != HLMainCharacter.HLMainCharStatus.InBox && canShowMark)
            {
                enemyHint.ShowQuestionMark();
            }
            canShowMark = false;
        }
    }

    private void CheckCanCharge()
    {
        // A charge starts only from InGrass, when the player comes inside rushAtRadius, which is
        // 1.5 by default.
        if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.InGrass && distance < rushAtRadius)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Charge, target);
            curChargeTime = Time.time;
        }
    }

    /// <summary>
    /// A hidden player, or one lost at the last search and not yet found again, stops the charge
    /// from advancing, and the jump aim is not updated on that step.
    /// </summary>
    private void BeganCharge()
    {
        if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Charge)
        {
            if (PlayerIsHide() || target == null)
            {
                behaviourAI.nextState = false;
                return;
            }
            behaviourAI.nextState = true;
            // The aim follows the player on every visible wind-up step.
            behaviourAI.JumpLookAtPos = target.transform.position;
            // Because hidden steps leave curChargeTime alone, a player who reappears after more
            // than chargeTime has passed triggers the jump on that same step.
            if (Time.time - curChargeTime > chargeTime)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.WolfJump, target);
            }
        }

        if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.WolfJump)
        {
            // Keeps the jump state applied on every physics step.
            behaviourAI.nextState = true;
        }
    }
}
