/*
 * Runs a ranged enemy that plays animator-driven attacks, fires a bullet prefab and enforces a
 * cooldown after each shot. Each frame Update calls UpdateStatus, which ends the cooldown after
 * IdleAfterAttack seconds and resumes auto-movement. Attack only sets the animator trigger; the
 * bullet is spawned in DoAttack, whose shot time also drives CanMove. The animator bool
 * "UninterruptableAnimationPlaying" is the shared gate between animation callbacks, death and
 * Attack. Damage is split in two: SetHurtDirection pushes the body at once and stores a larger
 * knockback that Die applies, and bomb contacts kill the enemy through the collision and trigger
 * handlers.
 */
using UnityEngine;
using System;

public class HLEnemy_2 : HLCreature
{
	public enum HLEnemyActionType {
		Idle,
		Move,
		Chase,
		Attack,
		Hurt,
		Die
	}
	
	public float ChargeSpeed;
    private Vector3 chargeDestination;

	/// <summary>
	/// Seconds after a shot during which DoAttack fires nothing and CanMove returns false.
	/// </summary>
	public float IdleAfterAttack;
	public AudioSource AudioAttack;
	public AudioSource AudioDead;
	public int Damage;	
	public int enemyExp;
	public bool IsMarmot;
	
	public GameObject bulletPrefab;
	private Transform bulletSpawn;
	/// <summary>
	/// Time.time of the last shot, or -1 when no cooldown is running; CanMove, UpdateStatus and
	/// OnTriggerExit all treat a positive value as "cooling down".
	/// </summary>
	private float timeAfterAttack = -1;
	public float bulletSpeed;
	public float firingRange;
	/// <summary>
	/// Knockback stored by SetHurtDirection and applied by Die; it stays zero if no hurt direction
	/// was set since Start.
	/// </summary>
	private Vector3 dieVector;
	
	void Start () {
		base.Start();
		
		// The inspector HP and Speed become the maximum and initial values, and Speed is copied
		// into the nav agent here only; Init does not touch Agent.speed.
		MaxHP = HP;
	    InitialSpeed = Speed;
		Agent.speed = Speed;
		CurAction = GetAction(HLEnemyActionType.Idle);

		Idle();
		bulletSpawn = transform.FindChild("BulletSpawn");
		dieVector = Vector3.zero;
		// Both audio fields are set from the same GetComponent<AudioSource> call, which replaces
		// whatever was assigned in the inspector.
		AudioAttack = GetComponent<AudioSource>();
		AudioDead = GetComponent<AudioSource>();

	}
	
	public void Init(int hp, float speed, int attack, int exp)
	{
		HP = hp;
		MaxHP = HP;
		Speed = speed;
	    InitialSpeed = speed;
		enemyExp = exp;
		Damage = attack;
	}

	void Update () {
		UpdateStatus();
	}
	
	public override void UninterruptableAnimationPlayStart(AnimatorStateInfo stateInfo)
	{
		// While this animator flag is set, Attack returns early, and auto-movement stays paused
		// until the matching finished callback.
		ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
		PauseAutoMove();
	}
	
	public override void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo)
	{
		ModelAnimator.SetBool("UninterruptableAnimationPlaying", false);
		ResumeAutoMove();
	}
	
	public override bool CanMove()
	{
		if (timeAfterAttack > 0)
		{
			return false;
		}
		return base.CanMove();
	}
	
	override protected void UpdateStatus()
	{
		base.UpdateStatus();
 
		// Ends the cooldown once IdleAfterAttack seconds have passed since the shot; movement is
		// resumed only if auto-move is enabled.
		if (timeAfterAttack > 0 && Time.time - timeAfterAttack > IdleAfterAttack)
		{
			timeAfterAttack = -1;
			if (IsAutoMoveEnabled())
			{
				ResumeAutoMove();
			}
		}
		
		if (IsDead)
		{
			// Set again every frame after death, so Attack stays blocked even if an animation
			// callback clears the flag.
			ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
		}
	}
	
	public void SetHurtDirection(Vector3 vec, float repulseParameter, float dieRepulseParameter)
	{
		// The source's height is zeroed, so dieVector points from the flattened source toward this
		// enemy, scaled to dieRepulseParameter, while the immediate push uses repulseParameter in
		// the same direction.
		vec.y = 0;
		dieVector = transform.position - vec;
		dieVector = dieVector.normalized * dieRepulseParameter;
		GetComponent<Rigidbody>().AddForce(dieVector.normalized*repulseParameter);
	}
	
	override public void Hurt(int damage)
	{
		CurAction = GetAction(HLEnemyActionType.Hurt, damage);
		HP -= damage;
		
		// The float casts avoid integer division: HP 15 of MaxHP 20 gives 0.75, not 0.
		HPPercentage = (float)HP / (float)MaxHP;
		
		base.Hurt(damage);
	}
	
	override public void Die()
	{
		AudioDead.Play();
		CurAction = GetAction(HLEnemyActionType.Die);
		base.Die();
		
		// Applies the knockback saved by SetHurtDirection after the base death logic has run.
		GetComponent<Rigidbody>().AddForce(dieVector);
		HLSingleton<GameController>.Instance.diedEnemyNums ++;
	}

	public override void Idle()
	{
		base.Idle();
	}
	
	public override void Chase(GameObject target)
	{	
	    ModelAnimator.SetBool("Moving", true);
		base.Chase(target);
	}

    public virtual void Charge(GameObject target)
    {
        chargeDestination = CalcChargeDestination(target.transform.position);
        chargeDestination.y = GetBounds().size.y / 2;
    }

    private Vector3 CalcChargeDestination(Vector3 targetPosition)
    {
        // Short gaps are stretched to 5 units and every gap is then lengthened by 1.5: a target 2
        // units away gives a point 7.5 units out along the same line, and one 10 units away gives
        // 15.
        Vector3 delta = targetPosition - transform.position;
        if (delta.magnitude < 5)
        {
            delta *= 5 / delta.magnitude;
        }
        delta *= 1.5F;

        return transform.position + delta;
    }
	
	public virtual void Attack(GameObject target)
	{
		if (ModelAnimator.GetBool("UninterruptableAnimationPlaying") || IsDead)
		{
			return;
		}

		ModelAnimator.SetTrigger("AttackTrigger");
		AudioAttack.Play();
	}
	
	public override void DoAttack(object data)
	{
		// Rejects shots inside the cooldown: with IdleAfterAttack 2 and the last shot at t=10, a
		// call at t=11 returns. While timeAfterAttack is -1 the gap is Time.time + 1.
		if (Time.time - timeAfterAttack < IdleAfterAttack)
		{
			return;
		}
		
		timeAfterAttack = Time.time;
		
		GameObject insBullet = UnityEngine.Object.Instantiate(bulletPrefab) as GameObject;
		insBullet.transform.position = bulletSpawn.position;

		Vector3 endPos = bulletSpawn.FindChild("BulletDirection").position;
		// The bullet is aimed at the BulletDirection child and then fired along its own negative
		// local x axis.
		insBullet.transform.LookAt(endPos);
		insBullet.GetComponent<HLEnemyBullet>().Shoot(insBullet.transform.right * -1, Damage, bulletSpeed, firingRange, false);
	}
	
	public void Move(Vector3 pos)
	{
		if (IsDead)
		{
			return;
		}
		ModelAnimator.SetBool("Moving", true);


		// Auto-move is resumed before AutoMoveTo, and the Run state is started directly instead of
		// waiting for the Moving transition.
		ResumeAutoMove();
        ModelAnimator.Play("Run");
        
        AutoMoveTo(pos);
	}
	
	public void SummonEnemy()
	{
		PauseAutoMove();
		ModelAnimator.SetTrigger("SummonTrigger");
	}
	
	public void Burrow()
	{
		ModelAnimator.SetBool("Burrow", true);
	}
	
	public void OutGround()
	{
		ModelAnimator.SetBool("Burrow", false);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Bomb collisions are ignored while the MeshBody renderer is not seen by any camera;
		// OnTriggerStay has no such check but skips enemies that are already dead.
		if (!Model.transform.FindChild("MeshBody").GetComponent<Renderer>().isVisible)
		{
			return;
		}
		if (collision.transform.tag == "Bomb")
		{
			Die();
		}
	}
	
	void OnTriggerStay(Collider other)
	{	
		if (other.transform.tag == "Bomb" && !IsDead)
		{			
			Die();
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (!Model.transform.FindChild("MeshBody").GetComponent<Renderer>().isVisible)
		{
			return;
		}
		// Movement resumes when the player leaves the trigger, unless a post-attack cooldown is
		// still running.
		if (other.transform.tag == "Player" && timeAfterAttack < 0)
		{
			ResumeAutoMove();
		}
	}
}
