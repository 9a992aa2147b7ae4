/*
 * Implements a burrowing enemy: moving and chasing first request a burrow and only go ahead once
 * the animator's UnderGround bool is true, while idling and ranged attacks first surface. The
 * underGround field records the requested state at once, but the action waits for the animator, so
 * an early call may only start the animation and a later call performs the action. Melee contact
 * damage is replaced with a version that skips the visibility and shell checks and throws
 * LittleGirl with a separate repulse.
 */
using UnityEngine;

/// <summary>
/// Hl enemy marmot.
/// </summary>

public class HLEnemyMarmot : HLEnemy
{

    /// <summary>
    /// Repulse used instead of playerRepulse when LittleGirl is hit.
    /// </summary>
    public float verticalRepulse;

    #region unity methods

    void Start()
    {
        base.Start();
    }

    public override void Init(int hp, float speed, int attack, int exp, string matName)
    {
        base.Init(hp, speed, attack, exp, matName);

    }

    #endregion

    #region override virtual methods

    public override void Idle()
    {
        // Surfaces first; base Idle runs only once the animator no longer reports UnderGround.
        if (underGround)
        {
            OutGround();
        }
        if (ModelAnimator.GetBool("UnderGround") == false)
            base.Idle();
    }

    public override void Move(Vector3 pos)
    {
        // Auto move is resumed even when the burrow is still playing and base.Move is skipped.
        ResumeAutoMove();
        if (underGround == false)
        {
            Burrow();
        }

        if (ModelAnimator.GetBool("UnderGround"))
            base.Move(pos);
    }

    public override void Chase(GameObject target)
    {
        if (underGround == false)
        {
            Burrow();
        }

        if (ModelAnimator.GetBool("UnderGround"))
            base.Chase(target);
    }

    public override void Attack(GameObject target)
    {
        PauseAutoMove();
        if (underGround == false)
        {
            Burrow();
        }

        // underGround is cleared before attacking so OnTriggerStay, which needs it false, can hurt
        // the player.
        if (ModelAnimator.GetBool("UnderGround"))
        {
            underGround = false;
            base.Attack(target);
        }
    }

    public override void RangeAttack(GameObject target)
    {
        PauseAutoMove();
        if (underGround == true)
        {
            // Ranged attacks need the marmot above ground in the animator.
            OutGround();
        }

        if (ModelAnimator.GetBool("UnderGround") == false)
            base.RangeAttack(target);
    }

    public override void DoAttack(object data)
    {
        base.DoAttack(data);
    }
    public override void Burrow()
    {
        ModelAnimator.SetBool("Burrow", true);
        underGround = true;
    }

    public override void OutGround()
    {
        ModelAnimator.SetBool("Burrow", false);
        underGround = false;
        // Surfacing also stops movement.
        PauseAutoMove();
    }

    protected override void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            HLMainCharacter character = other.transform.GetComponent<HLMainCharacter>();
            // No visibility or shell check here, unlike the base version.
            if (character.IsInvunerable == false && underGround == false)
            {
                character.Hurt(Damage);
                SetHurtDirection(other.transform.position, enemyRepulse, 1);
                ModelAnimator.SetTrigger("HurtTrigger");
                Vector3 vec = transform.position;
                float repulse = playerRepulse;

                if (character.Type == HLMainCharacter.HLCharType.LittleGirl)
                {
                    // LittleGirl gets a source point at y -1, verticalRepulse and drag 1; others
                    // get y 0 and playerRepulse.
                    vec.y = -1;
                    repulse = verticalRepulse;
                    character.transform.GetComponent<Rigidbody>().drag = 1;
                }
                else
                {
                    vec.y = 0;
                    repulse = playerRepulse;
                }
                character.SetHurtDirection(vec, repulse, 1);

                PauseAutoMove();
            }
        }
    }
    #endregion
}
