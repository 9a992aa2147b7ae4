/*
 * Provides the shared enemy behaviour that each enemy type builds on. Start puts the enemy in its
 * Idle action, adds a hidden emoji bubble, picks its day or night speed and re-picks it whenever
 * the day-night controller fires its change delegate. Each unpaused frame, UpdateStatus runs the
 * post-attack wait, the hurt red flash and the stop of an attracted enemy. Hurt lowers HP and
 * shows a damage number; Die reports the kill to the game controller, heals the main character,
 * advances a kill achievement and, for a CaseEnemy, scatters gold. OnDisable and OnEnable restore
 * HP and state flags so a disabled enemy comes back alive and unflagged, and the empty virtual
 * actions are for subclasses to fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// <para>敌人共同的基类</para>
/// </summary>
public class HLEnemy : HLCreature
{
    /// <summary>
    /// SetDayNightSpeed copies one of these two into Speed, InitialSpeed and Agent.speed.
    /// </summary>
    public float daySpeed;                  //可能根据日出日落会变化
    public float nightSpeed;
    /// <summary>
    /// Written by Charge(GameObject), with its height replaced by half the bounds height.
    /// </summary>
    private Vector3 chargeDestination;      //蓄力目的地

    public float ChargeSpeed;               //启动突刺速度
    public float IdleAfterAttack;           //攻击后停留时间
    public AudioSource AudioAttack;         //攻击音效
    public AudioSource AudioDead;           //死亡音效
    public AudioSource AudioFindPlayer;     //发现玩家音效

    public int Damage;                      //默认攻击力
    public int enemyExp;

    public int dropGoldAmounts = 10;        //掉落金币数量
    public bool IsMarmot;

    public GameObject bulletPrefab;
    private Transform bulletSpawn;
    public float bulletSpeed;
    public float firingRange;

    public float explodeRange = 2;          //自爆范围
    public int explodeDamage = 2;           //自爆伤害
    public float explodePower = 500;        //自爆爆炸力
    private Vector3 dieVector;              //死亡左右随机方向
    private Vector3 diePos;                 //死亡位置

    /// <summary>
    /// Static, so it counts kills by every enemy instance together; it is only reported when no
    /// stored achievement data exists.
    /// </summary>
    private static int dieEnemyNums = 0;    //击杀敌人数

    public bool jumping;                    //是否是跳跃状态
    public bool underGround;                //是否是在地下

    public bool isAttracked;                //是否被吸引
    public bool isInShell;                  //是否是在壳里状态
    public bool isRunAway;                  //是否是逃跑状态
    public int inGrassId;                   //是否在草丛里

    public bool isRush;                     //是否是冲锋状态

    public float enemyRepulse;              //敌人受到击退力
    public float playerRepulse;             //玩家受到击退力

    public Rigidbody rig;

    /// <summary>
    /// Holds the Time.time of the last DoAttack, or -1 when no post-attack wait is running; CanMove
    /// stays false while it is positive.
    /// </summary>
    private float timeAfterAttack = -1;     //记录攻击的时间
    /// <summary>
    /// HideEnemySmilies compares against this, so only the matching index can hide the bubble.
    /// </summary>
    private int smiliesIdx = -1;            //记录当前表情的序号

    /// <summary>
    /// Set by Init and written back into HP by OnDisable.
    /// </summary>
    private int initHP;                     //记录初始 HP
    public bool triggerEnter;               //判断是否碰到了墙壁

    #region override virtual methods

    /// <summary>
    /// base.Start runs first so the inherited setup exists before the Idle action is chosen.
    /// </summary>
    protected void Start()
    {
        base.Start();

        CurAction = GetAction(HLEnemyActionType.Idle, null);
        Idle();

        bulletSpawn = transform.FindChild("BulletSpawn");
        dieVector = Vector3.zero;
        rig = GetComponent<Rigidbody>();

        if (enemyType == EnemyType.Jump)
        {
            SetAgentSpeed(0);
        }

        AddEnemySmiliesUI();
        SetDayNightSpeed();
        Agent.speed = Speed;
        // From here on every day-night change re-runs SetDayNightSpeed on this enemy.
        HLSingleton<HLDayNightController>.Instance.dayNightChangeDelegate += SetDayNightSpeed;
    }

    /// <summary>
    /// Clears death, model offset and HP so the object is alive again when re-enabled.
    /// </summary>
    protected void OnDisable()
    {
        Model.transform.localPosition = Vector3.zero;
        IsDead = false;
        HP = initHP;

        //如果死掉后掉到了地面，碰撞脚本不会进入 不然会有bug
        GetComponent<BoxCollider>().enabled = true;
    }

    private void OnEnable()
    {
        // Resets the flags, effects and shader that a previous life may have changed.
        InitState();
        InitEffectDict();
        ChangeMaterialShader(normalShader);

        if (enemySmilies != null)
            enemySmilies.SetActive(false);
        // SetDayNightSpeed writes Agent.speed, so it is only called here once Agent exists.
        if (Agent != null)
            SetDayNightSpeed();
    }

    //初始化状态
    private void InitState()
    {
        jumping = false;
        underGround = false;
        isAttracked = false;
        isInShell = false;
        isRunAway = false;
        inGrassId = 0;
    }

    //日晚速度受到影响设置
    private void SetDayNightSpeed()
    {
        // Night gives nightSpeed; every other period gives daySpeed.
        if (HLSingleton<HLDayNightController>.Instance._PeriodOfDay == HLDayNightController.PeriodOfDayType.Night)
        {
            Speed = nightSpeed;
        }
        else
        {
            Speed = daySpeed;
        }

        // InitialSpeed follows Speed so both hold the same period speed.
        InitialSpeed = Speed;
        Agent.speed = Speed;
    }

    //给怪物增加表情UI
    private void AddEnemySmiliesUI()
    {
        // The bubble sits 1.5 units above the enemy as a child and stays hidden until
        // ShowEnemySmilies.
        GameObject emoj = Resources.Load("Prefabs/UI/EnemySmilies", typeof(GameObject)) as GameObject;
        enemySmilies = Instantiate(emoj) as GameObject;
        enemySmilies.transform.parent = transform;
        enemySmilies.transform.localPosition = new Vector3(0, 1.5f, 0);
        enemySmilies.SetActive(false);
    }

    /// <summary>
    /// HP, MaxHP and initHP all start from hp, so HPPercentage starts at 1 and a re-enabled enemy
    /// gets the same HP back.
    /// </summary>
    public virtual void Init(int hp, float speed, int attack, int exp, string matName)
    {
        HP = hp;
        MaxHP = HP;
        Speed = speed;
        InitialSpeed = speed;
        initHP = hp;
        enemyExp = exp;
        Damage = attack;

        // An empty matName leaves the body's current material in place.
        if (matName != string.Empty)
        {
            Material mat = Resources.Load<Material>("Materials/" + matName);
            MeshBody.GetComponent<Renderer>().material = mat;
        }
    }


    private void Update()
    {
        //判断游戏是否暂停
        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }

        //调用怪物状态的相关更新
        UpdateStatus();

    }

    public override void UninterruptableAnimationPlayStart(AnimatorStateInfo stateInfo)
    {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
    }

    public override void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo)
    {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", false);
    }

    public override bool CanMove()
    {
        // The post-attack wait blocks movement before the base rules are consulted.
        if (timeAfterAttack > 0)
        {
            return false;
        }
        return base.CanMove();
    }
    //怪物状态判断
    protected override void UpdateStatus()
    {
        base.UpdateStatus();

        if (timeAfterAttack > 0)
        {
            // Example: IdleAfterAttack 1.5 and an attack at t=10; the first frame after t=11.5
            // sets -1 and resumes auto move if it is enabled.
            if (Time.time - timeAfterAttack > IdleAfterAttack)
            {
                timeAfterAttack = -1;

                if (IsAutoMoveEnabled())
                {
                    ResumeAutoMove();
                }
            }
        }

        if (IsDead)
        {
            // Keeps the flag set every frame while dead, so Attack and RangeAttack return early.
            ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
        }

        // The flash lasts 0.5 s after hurtTime; otherwise the flash is ended and IsHurt cleared on
        // every frame.
        if (IsHurt && Time.time - hurtTime < 0.5f)
        {
            HurtRedFlash();
        }
        else
        {
            HurtRedFlashEnd();
            IsHurt = false;
        }

        // An attracted enemy turns idle once AgentStop(0.2f) reports it has stopped.
        if (isAttracked && AgentStop(0.2f))
        {
            Idle();
        }
    }

    protected override void CalculateEffect()
    {
        // The Music effect brings a shelled enemy out before the base effect logic runs.
        if (EffectDict.ContainsKey(HLEffect.Music) && isInShell)
        {
            OutShell();
        }

        base.CalculateEffect();
    }

    /// <summary>
    /// Stores in dieVector a push away from vec, scaled by dieRepulseParameter, for Die to apply,
    /// then zeroes velocity and pushes now by repulseParameter in the same direction; an enemy in
    /// its shell is not moved.
    /// </summary>
    public void SetHurtDirection(Vector3 vec, float repulseParameter, float dieRepulseParameter)
    {
        if (isInShell)
        {
            return;
        }

        // Only the source's height is cleared; with own position (3,1,0) and source (0,5,0),
        // dieVector points along (3,1,0).
        vec.y = 0;
        dieVector = transform.position - vec;
        dieVector = dieVector.normalized * dieRepulseParameter;
        rig.velocity = Vector3.zero;
        GetComponent<Rigidbody>().AddForce(dieVector.normalized * repulseParameter);
    }

    public override void Hurt(int damage)
    {
        if (IsDead)
        {
            return;
        }

        // Jumping or underground enemies take no damage at all.
        if (jumping || underGround)
        {
            return;
        }

        // A CaseEnemy, a fleeing enemy or a rushing one keeps moving when hit.
        if (enemyType != EnemyType.CaseEnemy && !isRunAway && !isRush)
        {
            PauseAutoMove();
        }

        // When the skill trigger fires, the enemy dies at once without the HP subtraction or
        // damage number.
        if (Singleton<SkillDataManager>.Instance.SeckillEnemyTrigger())
        {
            Die();
            return;
        }

        CurAction = GetAction(HLEnemyActionType.Hurt, damage);
        HP -= damage;
        // The float casts avoid integer division: 30 of 40 HP gives 0.75, not 0.
        HPPercentage = (float)HP / (float)MaxHP;
        base.Hurt(damage);

        IsHurt = true;
        hurtTime = Time.time;

        // The number appears at the enemy's ground position, 0.15 high, using BigDaddy's rotation.
        HLSingleton<FloatingInfoController>.Instance.ShowDamage(new Vector3(transform.position.x, 0.15f, transform.position.z),
            HLSingleton<HLGameController>.Instance.BigDaddy.transform.rotation, damage, FloatingInfo.Direction.right);
    }

    /// <summary>
    /// dieVector holds the push from the latest SetHurtDirection, or zero if none since Start.
    /// </summary>
    public override void Die()
    {
        PauseAutoMove();
        AudioDead.Play();
        CurAction = GetAction(HLEnemyActionType.Die, null);

        //要统计怪物的死亡量，应该在通知怪物死亡之前
        HLSingleton<HLGameController>.Instance.EnemyDied(this.gameObject);

        base.Die();
        GetComponent<Rigidbody>().AddForce(dieVector);
        CaseEnemyDied();

        // The heal is the sum of both skill values, applied on every kill.
        int recoveryHp = Singleton<SkillDataManager>.Instance.EquipShootRecover() + Singleton<SkillDataManager>.Instance.KillEnemyRecoveryTrigger();
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().Heal(recoveryHp);

        dieEnemyNums++;
        string id = Singleton<GameCenterManager>.Instance.AchievementID1;
        IAchievement achievement = Singleton<GameCenterManager>.Instance.GetAchievementData(id);
        // With stored data the stored percentage is advanced; without it the shared static kill
        // count is reported.
        if (achievement != null)
        {
            if (!achievement.completed)
            {
                // Reports the stored percentage plus this kill, one step per kill.
                Singleton<GameCenterManager>.Instance.ReportProgress(id, achievement.percentCompleted + 1);
            }
        }
        else
        {
            Singleton<GameCenterManager>.Instance.ReportProgress(id, dieEnemyNums);
        }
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

    //蓄力
    public virtual void Charge(GameObject target)
    {
        // The destination is overwritten on each call, so only the latest target counts.
        chargeDestination = CalcChargeDestination(target.transform.position);
        chargeDestination.y = GetBounds().size.y / 2;
    }

    /// <summary>
    /// Targets under 5 units away are pushed out to 5, then the offset is stretched by 1.5: a
    /// target 2 units away gives a point 7.5 units toward it, one 10 units away gives 15.
    /// </summary>
    private Vector3 CalcChargeDestination(Vector3 targetPosition)
    {
        Vector3 v = targetPosition - transform.position;
        if (v.magnitude < 5)
        {
            v *= 5 / v.magnitude;
        }

        v *= 1.5f;
        return transform.position + v;
    }

    /// <summary>
    /// Only sets the animator trigger and plays the sound; no damage or bullet is created here.
    /// </summary>
    public virtual void Attack(GameObject target)
    {
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying") || IsDead)
            return;
        ModelAnimator.SetBool("AttackTrigger", true);
        AudioAttack.Play();
    }

    public virtual void RangeAttack(GameObject target)
    {
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying") || IsDead)
            return;
        ModelAnimator.SetBool("AttackTrigger", true);
        AudioAttack.Play();
    }

    public override void DoAttack(object data)
    {
        // A new shot is refused until IdleAfterAttack seconds have passed since the last one.
        if (Time.time - timeAfterAttack < IdleAfterAttack)
        {
            return;
        }
        timeAfterAttack = Time.time;

        // The bullet starts at BulletSpawn, faces that object's BulletDirection child and is fired
        // along its negative right axis.
        GameObject obj = Instantiate(bulletPrefab) as GameObject;
        obj.transform.position = bulletSpawn.position;      
        Vector3 bulletDirection = bulletSpawn.FindChild("BulletDirection").position;
        obj.transform.LookAt(bulletDirection);        
        obj.GetComponent<HLEnemyBullet>().Shoot(obj.transform.right * -1, Damage, bulletSpeed, firingRange, false);     
    }

    /// <summary>
    /// Move shows the running animation ("Moving" true) while Walk shows the walk animation, both
    /// using the same auto-move path.
    /// </summary>
    public virtual void Move(Vector3 pos)
    {
        if (IsDead)
            return;
        ModelAnimator.SetBool("Moving", true);
        ResumeAutoMove();
        AutoMoveTo(pos);
    }

    //僵尸 猪共用
    public virtual void Walk(Vector3 pos)
    {
        if (IsDead)
            return;
        ModelAnimator.SetBool("Moving", false);
        ResumeAutoMove();
        AutoMoveTo(pos);
    }

    //召唤敌人
    public void SummonEnemy()
    {
        // Stops moving before the summon animation is triggered.
        PauseAutoMove();
        ModelAnimator.SetTrigger("SummonTrigger");

    }

    public virtual void Burrow()
    {

    }

    public virtual void OutGround()
    {

    }

    /// <summary>
    /// BeganExplode then ExplodeAction move the animator from the wind-up bool to the explode bool.
    /// </summary>
    public void BeganExplode()
    {
        PauseAutoMove();
        ModelAnimator.SetBool("BeganExplode", true);
    }

    public void ExplodeAction()
    {
        ModelAnimator.SetBool("BeganExplode", false);
        ModelAnimator.SetBool("IsExplode", true);
    }

    public virtual void Charge()
    {

    }

    public virtual void StopCharge()
    {

    }

    public virtual void Rush(Vector3 pos)
    {

    }

    public virtual void StopRush()
    {

    }

    public virtual void IntoShell()
    {

    }

    public virtual void OutShell()
    {

    }

    public virtual void JumpRush()
    {

    }

    public virtual void StopJumpRush()
    {

    }

    /// <summary>
    /// Every main character within explodeRange, except LittleGirlShadow, is hurt by explodeDamage
    /// and pushed outward if it has a Rigidbody; other colliders are skipped.
    /// </summary>
    public override void AutoExplode()
    {
        Vector3 pos = transform.position;
        Collider[] cols = Physics.OverlapSphere(pos, explodeRange);
        foreach (var col in cols)
        {
            HLMainCharacter character = col.transform.GetComponent<HLMainCharacter>();
            if (character != null)
            {
                if (character.Type == HLMainCharacter.HLCharType.LittleGirlShadow)
                {
                    continue;
                }
                Rigidbody rb = col.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.AddExplosionForce(explodePower, pos, explodeRange, 0);
                }
                character.Hurt(explodeDamage);
            }

        }
    }

    /// <summary>
    /// Skipped while the body mesh is not seen by any camera.
    /// </summary>
    protected virtual void OnTriggerStay(Collider other)
    {
        if (!Model.transform.FindChild("MeshBody").GetComponent<Renderer>().isVisible)
        {
            return;
        }
        if (other.transform.tag == "Player")
        {
            HLMainCharacter character = other.transform.GetComponent<HLMainCharacter>();
            // Contact damage repeats on each physics step of contact, unless the player is
            // invulnerable or this enemy is shelled or underground.
            if (character.IsInvunerable == false && isInShell == false && underGround == false)
            {
                character.Hurt(Damage);
                SetHurtDirection(other.transform.position, enemyRepulse, 1);
                Vector3 vec = transform.position;
                // Using the player's height makes the player's knockback horizontal.
                vec.y = other.transform.position.y;

                if (character.Type == HLMainCharacter.HLCharType.LittleGirl)
                {
                    // High drag on LittleGirl makes her knockback fade quickly.
                    character.transform.GetComponent<Rigidbody>().drag = 10;
                }
                character.SetHurtDirection(vec, playerRepulse, 1);
                ModelAnimator.SetTrigger("HurtTrigger");
                PauseAutoMove();
            }
        }
        // Any living enemy touched by a Bomb dies, visible or not.
        if (other.transform.tag == "Bomb" && !IsDead)
        {
            Die();
        }
    }

    //关于辣椒的敌人碰撞处理
    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            var character = other.transform.GetComponent<HLMainCharacter>();
            if (character.usedPimiento && isInShell == false && underGround == false)
            {
                Hurt(HLSingleton<HLUsedItemController>.Instance.pimientoDamage);
                SetHurtDirection(other.transform.position, enemyRepulse, 1);
                ModelAnimator.SetTrigger("HurtTrigger");
                PauseAutoMove();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!Model.transform.FindChild("MeshBody").GetComponent<Renderer>().isVisible)
        {
            return;
        }
    }
    #endregion
    #region  other method

    public void PlayFindPlayerAudio()
    {
        AudioFindPlayer.Play();
    }

    //当是地下电梯怪兽的时候，死后爆金币
    public void CaseEnemyDied()
    {
        // diePos is saved before the coroutine so gold is placed from where the enemy died.
        if (enemyType == EnemyType.CaseEnemy)
        {
            diePos = transform.position;
            StartCoroutine(SpawnGold());
        }

    }

    //协程函数， 生成金币
    IEnumerator SpawnGold()
    {
        //规避延迟，delay一下
        yield return new WaitForSeconds(0.01f);
        //得到最近的dropGoldAmounts个地面Block
        List<HLBlock> blocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange(transform.position, HLMapGenerator.HLMapElementType.Ground, dropGoldAmounts);
        blocks.Sort(Comparer);

        for (int i = 0; i < dropGoldAmounts; i++)
        {
            GameObject goldGo = HLItemController.GetItemSphereInstance(HLItemController.HLItemID.ItemGold, 0);
            goldGo.transform.position = diePos;
            goldGo.GetComponent<HLItemGold>().Pop(diePos, blocks[i].transform);
        }
    }

    /// <summary>
    /// Orders blocks by squared distance from diePos, which keeps the same order as real distance
    /// without a square root; 4 before 9 gives -1.
    /// </summary>
    private int Comparer(HLBlock l, HLBlock r)
    {
        var pos = l.transform.position - diePos;
        var pos1 = r.transform.position - diePos;
        if (pos.sqrMagnitude > pos1.sqrMagnitude)
        {
            return 1;
        }
        if (pos.sqrMagnitude < pos1.sqrMagnitude)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// 显示怪物表情
    /// </summary>
    /// <param name="index">Index.</param>
    public void ShowEnemySmilies(int index)
    {
        // While a bubble is showing, new indexes are ignored, so the first emoji stays until
        // hidden.
        if (enemySmilies.activeSelf) return;
        smiliesIdx = index;

        enemySmilies.SetActive(true);
        HLEnemySmilies smilies = enemySmilies.GetComponent<HLEnemySmilies>();
        smilies.SetSmiliesIcon(smiliesIdx);
    }

    /// <summary>
    /// 隐藏怪物表情
    /// </summary>
    /// <param name="index">Index.</param>
    public void HideEnemySmilies(int index)
    {
        // A hide request for another index leaves the current bubble showing.
        if (smiliesIdx == index)
        {
            enemySmilies.SetActive(false);
        }
    }

    //移动当前怪物位置
    public void EnemyMoveTo(Vector3 destination)
    {
        // Each call moves one Time.deltaTime-length step toward destination, however far it is.
        Vector3 offset = destination - transform.position;
        MoveTo(offset.normalized * Time.deltaTime, true);
    }

    /// <summary>
    /// An instanceId of 0 skips the spawn controller update; leaving grass always resets inGrassId
    /// to 0.
    /// </summary>
    public virtual void ChangeInGrassState(int instanceId, bool inGrass)
    {
        if (instanceId != 0)
        {
            HLSingleton<HLSpawnEnemyController>.Instance.ModifyGrassHasWolf(instanceId, inGrass);
        }

        if (inGrass == false)
        {
            inGrassId = 0;
        }
        else
        {
            inGrassId = instanceId;
        }
    }

    public virtual void ChangeShaderInGrass()
    {

    }
    #endregion

    #region enums

    /// <summary>
    /// The action kinds passed to GetAction.
    /// </summary>
    public enum HLEnemyActionType
    {
        Idle,
        Move,
        Chase,
        Attack,
        Hurt,
        Die
    }

    #endregion
}
