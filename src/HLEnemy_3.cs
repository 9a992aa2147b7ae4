/*
 * Drives one ranged enemy built on HLCreature: it starts idle, walks or chases through the base
 * class auto-move, fires bullets, and dies on contact with objects tagged Bomb. Attack only sets
 * the animator trigger and plays a sound, while DoAttack spawns the bullet and stamps
 * timeAfterAttack. That timestamp ties shooting to movement: while it is positive CanMove returns
 * false, and UpdateStatus clears it to -1 and resumes auto-move once IdleAfterAttack seconds have
 * passed. The animator bool UninterruptableAnimationPlaying makes Attack return early while it is
 * set, and after death UpdateStatus sets it again every frame.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class HLEnemy_3 : HLCreature
{
    private Vector3 chargeDestination;

    public float ChargeSpeed; //充能速度
    public float IdleAfterAttack; //攻击后停止移动的时间

    public AudioSource AudioAttack; //攻击发出的音效
    public AudioSource AudioDead; //被玩家击杀的音效

    public int Damage; //伤害

    public int enemyExp; //击杀后获得的经验
    public bool IsMarmot; //是否是土拨鼠 土拨鼠需要小女孩杀死BigDaddy才会统计数量

    public GameObject bulletPrefab;

    private Transform bulletSpawn;
    public float bulletSpeed;
    public float firingRange;

    /// <summary>
    /// Holds the Time.time of the last shot; -1 means no post-attack pause is running.
    /// </summary>
    private float timeAfterAttack = -1;


    public enum HLEnemyActionType
    {
        Idle = 0,
        Move = 1,
        Chase = 2,
        Attack = 3,
        Hurt = 4,
        Die = 5
    }

    /// <summary>
    /// MaxHP and InitialSpeed are copied from HP and Speed here, the inspector values or those
    /// that an earlier Init set.
    /// </summary>
    void Start () {
        base.Start();
        MaxHP = HP;
        InitialSpeed = Speed;
        Agent.speed = Speed;

        CurAction = GetAction(HLEnemyActionType.Idle);
        Idle();
        
        // FindChild only searches direct children, so BulletSpawn must be an immediate child, and
        // DoAttack also needs a BulletDirection child under it.
        bulletSpawn = transform.FindChild("BulletSpawn");

        // With a zero vector, a death before any SetHurtDirection call adds no extra death force.
        dieVector = Vector3.zero;

        AudioAttack = GetComponent<AudioSource>();
        AudioDead = GetComponent<AudioSource>();
    }

    //根据关卡动态生成不同属性的怪物
    public void Init(int hp, float speed, int attack, int exp) {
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

    public override void UninterruptableAnimationPlayStart(AnimatorStateInfo stateInfo) {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
        PauseAutoMove();
    }

    public override void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo) {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", false);
        ResumeAutoMove();
    }

    public override bool CanMove() {
        if (timeAfterAttack > 0) {
            return false;
        }
        return base.CanMove();
    }

    protected override void UpdateStatus() {
        base.UpdateStatus();
        // Example: with IdleAfterAttack 1.5 and a shot at Time.time 10, the pause lasts until the
        // first update after 11.5; then the stamp returns to -1 and movement resumes only if
        // auto-move is enabled.
        if (timeAfterAttack > 0 && Time.time - timeAfterAttack > IdleAfterAttack) {
            timeAfterAttack = -1;
            if (IsAutoMoveEnabled()) {
                ResumeAutoMove();
            }
        }
        // Kept true every frame after death so Attack keeps returning early.
        if(IsDead){
            ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
        }
    }

    private Vector3 dieVector; 
    /// <summary>
    /// vec is used as a point; the push runs from it toward this enemy, with vec's height zeroed.
    /// It gets an immediate force scaled by repulseParameter and stores a vector of length
    /// dieRepulseParameter that Die applies later.
    /// </summary>
    public void SetHurtDirection(Vector3 vec, float repulseParameter, float dieRepulseParameter)
    {
        vec.y = 0;
        dieVector = this.transform.position - vec;
		dieVector = dieVector.normalized * dieRepulseParameter;
		this.GetComponent<Rigidbody>().AddForce(dieVector.normalized * repulseParameter);
    }

    public override void Hurt(int damage)
    {
        // The Hurt action is built before HP drops; the percentage is computed before base.Hurt
        // runs. Example: HP 10, MaxHP 20, damage 5 gives HP 5 and HPPercentage 0.25.
        CurAction = GetAction(HLEnemyActionType.Hurt, damage);
        HP -= damage;
        HPPercentage = (float)HP / (float)MaxHP;
        base.Hurt(damage);
    }

    public override void Die()
    {
        AudioDead.Play();
        CurAction = GetAction(HLEnemyActionType.Die);
        base.Die();
        // Applies the direction stored by the last SetHurtDirection after the base death handling.
        this.GetComponent<Rigidbody>().AddForce(dieVector);

        //记录怪物死亡数目
        HLSingleton<GameController1>.Instance.diedEnemyNums++;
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
        // The height is replaced with half of this enemy's bounds height, whatever the target's
        // height.
        chargeDestination.y = GetBounds().size.y / 2;
    }

    private Vector3 CalcChargeDestination(Vector3 targetPosition)
    {
        // Short distances are stretched to 5 before the 1.5 factor. Example: a target 2 units away
        // gives a point 7.5 units away, and one 10 units away gives 15.
        Vector3 diff = targetPosition - transform.position;
        if (diff.magnitude < 5)
        {
            diff *= 5 / diff.magnitude;
        }
        diff *= 1.5f;
        return transform.position + diff;
    }

    public virtual void Attack(GameObject target) {

		if (ModelAnimator.GetBool ("UninterruptableAnimationPlaying") || IsDead) {
			return;	
		}
            ModelAnimator.SetTrigger("AttackTrigger");
            AudioAttack.Play();
    }

    public override void DoAttack(object data)
    {
        //射击间隔
        if (Time.time - timeAfterAttack < IdleAfterAttack)
        {
            return ;
        }
        // Besides spacing shots, this stamp makes CanMove return false until UpdateStatus clears
        // it.
        timeAfterAttack = Time.time;
        
        GameObject go = Instantiate(bulletPrefab) as GameObject;
        go.transform.position = bulletSpawn.position;

        Vector3 endPoint = bulletSpawn.FindChild("BulletDirection").position;
        go.transform.LookAt(endPoint);
        // After LookAt, the bullet is fired along its negative local right axis, toward
        // BulletDirection.
        go.GetComponent<HLEnemyBullet>().Shoot(go.transform.right * -1, Damage, bulletSpeed, firingRange, false);
    }

    public void Move(Vector3 pos)
    {
        if (IsDead)
        {
            return;
        }
        ModelAnimator.SetBool("Moving", true);

        // Auto-move is resumed before the new destination is set, undoing an earlier PauseAutoMove
        // such as the one in SummonEnemy.
        ResumeAutoMove();
        ModelAnimator.Play("Run");

        AutoMoveTo(pos);
    }


    public void SummonEnemy()
    {
        //此时为了避免打断召唤动画播放，短暂使水蛭停止移动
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
        //当怪物被攻击时有些部分会ignore collider 
        //如果模型不可见，则返回
        if (!Model.transform.FindChild("MeshBody").GetComponent<Renderer>().isVisible)
        {
            return;
        }

        if (collision.transform.tag == "Bomb")
        {
            Die();
        }
    }

    void OnTriggerStay(Collider other) {
        // The IsDead check keeps repeated trigger-stay callbacks from calling Die again.
        if (other.transform.tag == "Bomb" && !IsDead)
        {
            Die();
        }
    }

    void OnTriggerExit(Collider other){
        if (!Model.transform.FindChild("MeshBody").GetComponent<Renderer>().isVisible)
        {
            return;
        }
        if( other.transform.tag == "Player"){
            // Movement resumes here only when no post-attack pause is running; otherwise
            // UpdateStatus resumes it when the pause ends.
            if (timeAfterAttack < 0 )
            {
                ResumeAutoMove();
            }
            
        }
    }
}
