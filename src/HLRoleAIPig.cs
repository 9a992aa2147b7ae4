/*
 * Controls a charging enemy that chases the main character and, from mid range, winds up a charge
 * and then rushes in a straight line. FixedUpdate first advances any charge in progress through
 * BeganCharge. It then skips normal decisions while the behaviour reports a rush or the rest after
 * it. Otherwise it decides every 0.25 s through the stage routine, which may start a charge via
 * CheckCanCharge. Update counts down the rush cooldown and holds the enemy Idle for
 * rushEndIdleTime seconds once the behaviour flags the post-rush rest. Charge timing is shared
 * between CheckCanCharge and BeganCharge through curChargeTime.
 */
using UnityEngine;

public class HLRoleAIPig : MonoBehaviour
{
    private float distance;
    private HLBehaviourAIEnemy behaviourAI;
    private GameObject target;
    private HLMainCharacter player;
    private HLEnemyHint enemyHint;
    private bool canShowMark;

    private float updateTime;
    public float radius = 4f;
    public float stopRadius = 6f;

    private float searchCD = 2f;
    
    
    /// <summary>
    /// Seconds left before another charge may start. It is set to rushCD when a rush begins and
    /// counted down to 0 in Update.
    /// </summary>
    private float curRushCD;
    public float rushCD = 3f;
    

    /// <summary>
    /// Time.time at which the current wind-up began.
    /// </summary>
    private float curChargeTime;
    public float chargeTime = 1f;

    public float begainRushRadius = 3f;

    public float rushEndIdleTime = 2f;
    private float curIdleTime;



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

    void Update()
    {
        if (curRushCD > 0)
        {
            curRushCD -= Time.deltaTime;
            // Clamped so a long frame never leaves a negative cooldown.
            if (curRushCD < 0) curRushCD = 0;
        }

        // While the rest flag is set, Idle is forced every frame and the rest time accumulates.
        // After rushEndIdleTime seconds the counter is reset and the flag is cleared, which lets
        // FixedUpdate decide again.
        if (behaviourAI.isRushEndIdle)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle, target);
            curIdleTime += Time.deltaTime;

        }

        if (curIdleTime > rushEndIdleTime)
        {
            curIdleTime = 0;
            behaviourAI.isRushEndIdle = false;
        }


    }

    void FixedUpdate()
    {
        if (behaviourAI.pause) return;

        // Runs ahead of the guard below, so a charge in progress keeps advancing even while normal
        // decisions are skipped.
        BeganCharge();

        // Because of this guard, target keeps the player it held when the charge started for as
        // long as the charge lasts.
        if (behaviourAI.isRush || behaviourAI.isRushEndIdle)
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

            distance = Vector3.Distance(target.transform.position, transform.position);

            // Always 0.25 s, whatever the distance.
            searchCD = 0.25f;

            if (distance < radius) searchCD = 0.25f;

            if (Time.time - updateTime < searchCD)
            {
                return;
            }
            updateTime = Time.time;
            behaviourAI.nextState = true;

            if (PlayerIsHide()) target = null;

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

    

    private bool PlayerIsHide()
    {
        if (
                player.stat == HLMainCharacter.HLMainCharStatus.InBox ||
                player.stat == HLMainCharacter.HLMainCharStatus.Flying ||
                player.InGrass ||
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
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
            // A chase on this stage can turn into a charge at once if the distance falls in the
            // charge window.
            CheckCanCharge();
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
        if (target != null)
        {
            // A chase starts only inside radius but stops only beyond stopRadius. With 4 and 6, a
            // player at 5 keeps being chased if already chased, but otherwise only draws a Walk.
            if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase && distance > stopRadius)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Walk, target);
            }
            if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Walk || behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle)
            {
                if (distance < radius)
                {
                    behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
                    canShowMark = true;
                    enemyHint.ShowExclamatoryMark();
                }
                else
                {
                    behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Walk, target);
                }
            }

            CheckCanCharge();
        }
        else
        {
            // A hidden player makes the enemy walk rather than patrol on this stage.
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Walk, target);
            if (distance < radius && player.stat != HLMainCharacter.HLMainCharStatus.InBox && canShowMark)
            {
                enemyHint.ShowQuestionMark();
            }
            canShowMark = false;
        }
    }

    private void CheckCanCharge()
    {
        // The charge window requires a chase, a distance above begainRushRadius and below
        // stopRadius, and an expired cooldown. With 3 and 6, a player at 4.5 triggers it and one
        // at 2 does not.
        if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase && distance > begainRushRadius && distance < stopRadius && curRushCD <= 0)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Charge, target);
            curChargeTime = Time.time;
        }
    }

    private void BeganCharge()
    {
        if (behaviourAI.isRushEndIdle)
        {
            return;
        }
        if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Charge)
        {
            // A hidden player holds the charge without applying a new state, and the aim is not
            // refreshed.
            if (PlayerIsHide())
            {
                behaviourAI.nextState = false;
            }
            else
            {
                behaviourAI.nextState = true;
                // The destination lies along the line to the player at 100 times the current
                // offset. A player 2 units east gives a point 200 units east, far past the
                // player's position.
                behaviourAI.RushDestination = ((target.transform.position - transform.position) * 100 + transform.position);
            }

            // Once the wind-up exceeds chargeTime, the rush begins and the cooldown restarts at
            // rushCD.
            if (Time.time - curChargeTime > chargeTime)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Rush, target);
                curRushCD = rushCD;
            }
            // Set on every Charge step, so FixedUpdate skips decisions from the first step of the
            // wind-up onward.
            behaviourAI.isRush = true;
        }

        if (behaviourAI.GetStat() == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Rush)
        {
            // Keeps the rush state applied on every physics step.
            behaviourAI.nextState = true;
        }
    }
}
