/*
 * Implements a pig that runs, walks or rushes at different speeds. Init stores the run speed,
 * which Idle, Chase and Move restore, while Walk switches to walkSpeed. Charge pauses it and sets
 * isRush, so base Hurt does not pause a rushing pig; Rush moves it at rushSpeed, and StopRush
 * clears the flag, either when called or when the pig touches a wall-like layer.
 */
using UnityEngine;

/// <summary>
/// Hl enemy pig.
/// </summary>

public class HLEnemyPig : HLEnemy
{
    public float walkSpeed;
    public float rushSpeed;

    /// <summary>
    /// The speed passed to Init, restored by every non-walk action.
    /// </summary>
    private float runSpeed;

    #region unity methods

    void Start()
    {
        base.Start();
    }

    public override void Init(int hp, float speed, int attack, int exp, string matName)
    {
        base.Init(hp, speed, attack, exp, matName);
        runSpeed = speed;
    }

    #endregion

    #region override virtual methods

    public override void Idle()
    {
        ModelAnimator.SetBool("Walk", false);
        // Speed, InitialSpeed and the agent speed are all set, so the pig runs again after walking
        // or rushing.
        Speed = runSpeed;
        InitialSpeed = runSpeed;
        SetAgentSpeed(runSpeed);
        base.Idle();
    }

    public override void Chase(GameObject target)
    {
        ModelAnimator.SetBool("Walk", false);
        Speed = runSpeed;
        InitialSpeed = runSpeed;
        SetAgentSpeed(runSpeed);
        base.Chase(target);
    }

    public override void Move(Vector3 pos)
    {
        ModelAnimator.SetBool("Walk", false);
        Speed = runSpeed;
        InitialSpeed = runSpeed;
        SetAgentSpeed(runSpeed);
        base.Move(pos);
    }

    public override void Walk(Vector3 pos)
    {
        ModelAnimator.SetBool("Walk", true);
        Speed = walkSpeed;
        InitialSpeed = walkSpeed;
        SetAgentSpeed(walkSpeed);
        base.Walk(pos);
    }

    public override void Charge()
    {
        ModelAnimator.SetBool("Charge", true);
        PauseAutoMove();
        isRush = true;
    }

    public override void StopCharge()
    {
        ModelAnimator.SetBool("Charge", false);
    }

    public override void Rush(Vector3 pos)
    {
        StopCharge();
        ModelAnimator.SetBool("Rush", true);
        // The agent speed is not set here; EnemyMoveTo takes one step toward pos per call.
        Speed = rushSpeed;
        InitialSpeed = rushSpeed;
        ResumeAutoMove();
        EnemyMoveTo(pos);
    }

    public override void StopRush()
    {
        ModelAnimator.SetBool("Rush", false);
        isRush = false;
    }

    protected override void OnTriggerEnter(Collider other)
    {
        // The base pimiento handling runs first.
        base.OnTriggerEnter(other);
        int layer = other.gameObject.layer;

        if (layer == (int)HLMapGenerator.HLMapElementLayer.Wall || layer == (int)HLMapGenerator.HLMapElementLayer.FloorWall
            || layer == (int)HLMapGenerator.HLMapElementLayer.SpecialWall || layer == (int)HLMapGenerator.HLMapElementLayer.Block)
        {
            // Any of the four wall-like layers ends the rush; triggerEnter is set true and is not
            // cleared in this class.
            triggerEnter = true;
            //一旦碰到类似墙体的东西，就惯性结束
            StopRush();
            Debug.Log("enemy collisition game object is " + other.gameObject.name);
        }
    }
    #endregion

}
