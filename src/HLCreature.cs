/*
 * Drives a game character that moves either by direct position steps or by a NavMeshAgent, which
 * is switched on and off together with a NavMeshObstacle, and that carries timed status effects
 * changing its speed, scale, transparency and state flags. Awake finds the Model, MeshBody and
 * FaceTo children and builds one template per effect, so those children must exist before Start or
 * any other method runs. AddEffect copies a template into EffectDict; each UpdateStatus call
 * counts the non-permanent entries down, calls EffectExpired for those past zero, then
 * CalculateEffect, which rebuilds Speed from InitialSpeed. Scale and opacity changes are eased in
 * over about half a second by timers that UpdateStatus runs down.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// 角色基础类，拥有基础移动，攻击等功能
/// </summary>
public class HLCreature : MonoBehaviour{

	/// <summary>
	/// Action request: Type is the caller's action value cast to int in GetAction, Data an optional
	/// payload, and CanInterrupt whether its animation may be cut short.
	/// </summary>
	public struct HLCharAction{
		public int Type;
		public object Data;
		public bool CanInterrupt;

		public HLCharAction(int type, object data, bool canInterrupt)
		{
			Type = type;
			Data = data;
			CanInterrupt = canInterrupt;
		}

		/// <summary>
		/// All three fields must match; Data is compared with object ==, that is by reference, so
		/// two separately boxed equal values count as different.
		/// </summary>
		public bool Equal(HLCharAction compare)
		{
			if(Type == compare.Type && Data == compare.Data && CanInterrupt == compare.CanInterrupt)
				return true;
			else return false;
		}
	}

	/// <summary>
	/// CalculateEffect overwrites this from InitialSpeed whenever effects change, so a direct write
	/// lasts only until the next recalculation.
	/// </summary>
	public float Speed = 1;
    /// <summary>
    /// Baseline for CalculateEffect; Awake copies the Speed set at load time into it.
    /// </summary>
    public float InitialSpeed = 1;
    public int HP = 1;
    public int MaxHP = 1;
    public float SprintMultiplier = 2;
	
    /// <summary>
    /// HP divided by MaxHP, from 0 to 1; refreshed in Awake, in Heal and, on death, in Hurt.
    /// </summary>
    public float HPPercentage;
    public Vector3 FaceDirection;

    /// <summary>
    /// Percent values, so 40 means 40%; set from the effect's Param in AddEffect and reset to 0 on
    /// expiry.
    /// </summary>
    public float slowPercent;  //减速效果
    public float speedUpPercent;//加速效果

    public enum HLEffectType
	{
		Buff,
		Debuff,
	}

	public enum HLEffect
	{
		SpeedUp,
		Sprint,
		Slow,
		Stun,
        Scale,
        Hiding,
        Pimiento,
        Stiffness,
        Freeze,
        Music,
    }

	/// <summary>
	/// Once in EffectDict, Duration is the remaining time in seconds; Param is a percent for Slow
	/// and SpeedUp and a scale factor for Scale.
	/// </summary>
	public struct HLEffectConfig
	{
		public HLEffect Effect;
		public HLEffectType Type;
        public bool IsPermanent;
        public float Duration;
		public float Param;

        /// <summary>
        /// Field-by-field copy, used when UpdateStatus builds an entry with a shortened duration.
        /// </summary>
        public HLEffectConfig(HLEffectConfig config)
        {
            Effect = config.Effect;
            Type = config.Type;
            IsPermanent = config.IsPermanent;
            Duration = config.Duration;
            Param = config.Param;
        }
	}
    public GameObject Model;
	public Animator ModelAnimator;
    protected GameObject MeshBody;

    protected NavMeshAgent Agent;
    protected NavMeshObstacle Obstacle;
	
    // move command
    public bool InputMove;
    public bool AutoMove;
	public bool AutoMoveEnabled;
    public Vector3 AutoMoveDestination;

	/// <summary>
	/// Set by Chase and SetChaseTarget, cleared by DisableAutoMove.
	/// </summary>
	protected GameObject ChaseTarget;
    
    private HLCharAnimator.HLCharAnimationType CurAnimation;

    public GameObject FaceTo;
    
    public Vector3 MoveDirection;
	
    // status,include effect
    public bool IsDead;
    public bool IsHurt;
    public float hurtTime;

    // agent check
    public float AgentLowSpeedThreshold;
    public float AgentStopMovingThreshold;
    /// <summary>
    /// Reset when auto move starts or the agent runs above AgentLowSpeedThreshold; DisableAutoMove
    /// sets it to -1, which keeps CheckAutoMove idle until auto move starts again.
    /// </summary>
    private float AgentLowSpeedBeginTime;
    public float AgentMoveCD;
    public float AgentMoveDelayTime;
    
    //hiding item
    public bool usedHidingItem;
    public bool usedPimiento;
    public bool isStiffness;
    public GameObject iceCube, musicObj, thunderEffect, paralysisEffect, fireEffect;
    public GameObject enemySmilies;
	/// <summary>
	/// Templates filled once in Awake; AddEffect logs and ignores an effect with no template.
	/// </summary>
	protected Dictionary<HLEffect, HLEffectConfig> EffectConfigDict = new Dictionary<HLEffect, HLEffectConfig>();
    /// <summary>
    /// Active effects with their remaining time; UpdateStatus replaces the whole dictionary on each
    /// call while it holds any entry.
    /// </summary>
    public Dictionary<HLEffect, HLEffectConfig> EffectDict = new Dictionary<HLEffect, HLEffectConfig>();
    /// <summary>
    /// Material instance from Renderer.material, used by HurtRedFlash and HurtRedFlashEnd.
    /// </summary>
    private Material mat;
    /// <summary>
    /// Seconds left for easing localScale toward scaleTo after Scale is added or expires.
    /// </summary>
    private float zoomOutTime, zoomInTime;
	/// <summary>
	/// Target scale: starts as the scale at Awake and is multiplied or divided by Scale's Param.
	/// </summary>
	private Vector3 scaleTo;
    public Shader normalShader, translucentShader;
    /// <summary>
    /// Seconds left for fading _alphaValue down (hiding) or back up (hiding expired).
    /// </summary>
    private float opacityLessenTime, opacityLargenTime;

    public enum EnemyType
    {
        NormalRun,
        Jump,
        RangedAttack,
        AutoDestruct,
        CaseEnemy
    }
    public EnemyType enemyType;

    /// <summary>
    /// World-space bounds of the MeshBody renderer under Model, looked up on each call.
    /// </summary>
    public Bounds GetBounds()
    {
        return Model.transform.FindChild("MeshBody").GetComponent<Renderer>().bounds;
    }

    /// <summary>
    /// InitialSpeed and scaleTo take the values present at load. matColor is saved only when the
    /// shader has _Color, so HurtRedFlashEnd can restore it.
    /// </summary>
    protected void Awake () {
        //模型
        Model = transform.FindChild("Model").gameObject;
        ModelAnimator = Model.GetComponent<Animator>();
        MeshBody = Model.transform.FindChild("MeshBody").gameObject;
        mat = MeshBody.GetComponent<Renderer>().material;
        if (mat.HasProperty("_Color"))
        {
            matColor =mat.GetColor("_Color");
        }
        InitialSpeed = Speed;
        scaleTo = transform.localScale;
        
        // One template per effect. Duration is the default whenever AddEffect gets none above
        // zero; a Param of 0 means Slow and SpeedUp change speed only if AddEffect is given a
        // param.
        var config = new HLEffectConfig();
		config.Effect = HLEffect.SpeedUp;
		config.Type = HLEffectType.Buff;
		config.Duration = 3;
		config.Param = 0;
		EffectConfigDict.Add(config.Effect, config);

		config = new HLEffectConfig();
		config.Effect = HLEffect.Sprint;
		config.Type = HLEffectType.Buff;
        // Sprint is permanent, so UpdateStatus never counts it down. It goes away only through
        // RemoveEffect, which does not call EffectExpired. While it lasts, CalculateEffect
        // multiplies Speed by SprintMultiplier.
        config.IsPermanent = true;
        config.Duration = -0.1f;
		config.Param = 0;
		EffectConfigDict.Add(config.Effect, config);
		
		config = new HLEffectConfig();
		config.Effect = HLEffect.Slow;
		config.Type = HLEffectType.Debuff;
		config.Duration = 0.1f;
		config.Param = 0;
		EffectConfigDict.Add(config.Effect, config);

		config = new HLEffectConfig();
		config.Effect = HLEffect.Stun;
		config.Type = HLEffectType.Debuff;
		config.Duration = 1;
		EffectConfigDict.Add(config.Effect, config);

		config = new HLEffectConfig();
		config.Effect = HLEffect.Hiding;
		config.Type = HLEffectType.Buff;
		config.Duration = 1;
		EffectConfigDict.Add(config.Effect, config);

        config = new HLEffectConfig();
        config.Effect = HLEffect.Scale;
        config.Type = HLEffectType.Debuff;
        config.Duration = 1;
        config.Param = 0;
        EffectConfigDict.Add(config.Effect, config);

        config = new HLEffectConfig();
        config.Effect = HLEffect.Pimiento;
        config.Type = HLEffectType.Buff;
        config.Duration = 1;
        EffectConfigDict.Add(config.Effect, config);

        config = new HLEffectConfig();
        config.Effect = HLEffect.Stiffness;
        config.Type = HLEffectType.Debuff;
        config.Duration = 1;
        EffectConfigDict.Add(config.Effect, config);

        config = new HLEffectConfig();
        config.Effect = HLEffect.Freeze;
        config.Type = HLEffectType.Debuff;
        config.Duration = 1;
        EffectConfigDict.Add(config.Effect, config);

        config = new HLEffectConfig();
        config.Effect = HLEffect.Music;
        config.Type = HLEffectType.Debuff;
        config.Duration = 1;
        EffectConfigDict.Add(config.Effect, config);


        FaceTo = transform.FindChild("FaceTo").gameObject;

        // Example: HP 3 and MaxHP 5 give 0.6; the float cast prevents integer division, which
        // would give 0.
        HPPercentage = HP / (float)MaxHP;
        ActionQueue = new Queue<HLCharAction>();

        InitEffectObj();
    }

    /// <summary>
    /// Drops every active effect at once without calling EffectExpired for any of them.
    /// </summary>
    protected void InitEffectDict()
    {
        EffectDict = new Dictionary<HLEffect, HLEffectConfig>();
    }

    /// <summary>
    /// Loads the effect prefabs from Resources. fireEffect is an existing child instead and stays
    /// null if there is none, which AddEffect checks before using it.
    /// </summary>
    private void InitEffectObj()
    {
        iceCube = Resources.Load("Prefabs/IceCube", typeof(GameObject)) as GameObject;
        musicObj = Resources.Load("Particle/MusicEffect", typeof(GameObject)) as GameObject;
        thunderEffect = Resources.Load("Particle/ThunderEffect01", typeof(GameObject)) as GameObject;
        paralysisEffect = Resources.Load("Particle/ThunderEffect02", typeof(GameObject)) as GameObject;
        if (transform.Find("FireEffect") != null )
        {
            fireEffect = transform.Find("FireEffect").gameObject;
        }
    }

    /// <summary>
    /// Makes sure a NavMeshAgent and a NavMeshObstacle exist and snaps the creature onto the
    /// NavMesh if a point lies within 500 units. Both are then left off, with agent speed 0, until
    /// auto move turns one of them on.
    /// </summary>
    protected void Start () {
        // memo:for all actor,use navmesh to move

        Agent = GetComponent<NavMeshAgent>();
		if(Agent == null)
        {
            Agent = gameObject.AddComponent<NavMeshAgent>();
        }

        Obstacle = GetComponent<NavMeshObstacle>();
		if(Obstacle == null)
        {
            Obstacle = gameObject.AddComponent<NavMeshObstacle>();
        }

        NavMeshHit hit;
        if(NavMesh.SamplePosition(transform.position, out hit, 500, 1))
        {
            transform.position = hit.position;
        }
        Agent.speed = 0;
        Agent.enabled = false;
        Obstacle.enabled = false;
    }

    /// <summary>
    /// The cast throws InvalidCastException when target is not a GameObject; null passes and clears
    /// the target.
    /// </summary>
    public void SetChaseTarget(System.Object target)
    {
        ChaseTarget = (GameObject)target;
    }

	/// <summary>
	/// Also sets the current velocity at once, either to zero or along the straight line to the
	/// destination at the new speed, so the change shows without waiting for the agent to
	/// accelerate.
	/// </summary>
	public void SetAgentSpeed(float value)
	{
        Agent.speed = value;
		if(value == 0)
			Agent.velocity = Vector3.zero;
		else
			Agent.velocity = (Agent.destination - transform.position).normalized * value;
    }
	
	public NavMeshAgent GetAgent()
	{
		return Agent;
	}

    protected Queue<HLCharAction> ActionQueue;

	/// <summary>
	/// The action SwitchAction receives when an uninterruptable animation finishes.
	/// </summary>
	public HLCharAction TargetAction;

	protected HLCharAction CurAction;

    public GameObject CamCenter;

    /// <summary>
    /// CanMove, Hurt and Attack read this animator bool to hold off other actions until
    /// UninterruptableAnimationPlayFinished clears it.
    /// </summary>
    public virtual void UninterruptableAnimationPlayStart(AnimatorStateInfo stateInfo)
    {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
    }

    public virtual void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo)
    {
        // A dead creature stops here, so the bool stays set and TargetAction is not started.
        if ( IsDead == true)
        {
            return;
        }

        ModelAnimator.SetBool("UninterruptableAnimationPlaying", false);
        SwitchAction(TargetAction);
    }

    // memo:action handling,override this function for different actor
    protected virtual void SwitchAction(HLCharAction action)
    {
        CurAction = action;
    }

	/// <summary>
	/// actionType arrives boxed and is unboxed as int; CanInterrupt comes from
	/// CanAnimationBeInterrupted, which is true in this class.
	/// </summary>
	public virtual HLCharAction GetAction(System.Object actionType, System.Object data = null)
	{
        return new HLCharAction((int)actionType, data, CanAnimationBeInterrupted((int)actionType));
	}

	protected virtual bool CanAnimationBeInterrupted(int actionType)
    {
        return true;
    }

    /// <summary>
    /// Returns the point one unit from the creature toward targetPos; Ray normalises its direction,
    /// so the distance to the target does not matter.
    /// </summary>
    protected Vector3 CalculateFaceToTarget(Vector3 targetPos)
    {
        Vector3 FaceDir = targetPos - transform.position;

        Ray ray = new Ray(transform.position, FaceDir);
        return ray.GetPoint(1);
    }

    /// <summary>
    /// Every timer here subtracts Time.deltaTime, so this is meant to run once per frame.
    /// </summary>
    protected virtual void UpdateStatus()
    {
        //==face direction
        FaceDirection = FaceTo.transform.position - transform.position;

        //==effect
        if (EffectDict.Count > 0)
        {
            // A new dictionary is filled because editing EffectDict inside its own foreach would
            // throw. Example: Stun with 1 s left at 60 fps loses about 0.0167 s per call and
            // expires on about the 61st.
            Dictionary<HLEffect, HLEffectConfig> newEffectDict = new Dictionary<HLEffect, HLEffectConfig>();
            foreach (HLEffect Effect in EffectDict.Keys)
            {
                HLEffect copyEffect = Effect;
                HLEffectConfig copyConfig = EffectDict[Effect];

                if (copyConfig.IsPermanent == false)
                {
                    float effectTime = copyConfig.Duration;

                    effectTime -= Time.deltaTime;

                    // EffectExpired runs while EffectDict still holds the entry, which Scale's
                    // expiry needs to read its Param; expired entries are simply not copied over.
                    if (effectTime < 0)
                        EffectExpired(copyEffect);
                    else
                    {
                        var newConfig = new HLEffectConfig(copyConfig);
                        newConfig.Duration = effectTime;
                        newEffectDict.Add(copyEffect, newConfig);
                    }
                }
                else
                {
                    newEffectDict.Add(copyEffect, copyConfig);
                }
            }
            EffectDict = newEffectDict;
        }
        // Recomputing after expiry restores Speed and sets back any flag, such as isStiffness,
        // that another active effect still claims.
        CalculateEffect();

        CheckAutoMove();

        if (AutoMovePaused())
            ModelAnimator.SetBool("Moving", false);


        // Both scale timers ease toward the same scaleTo, closing deltaTime*10 of the gap per
        // call. At 60 fps that is about 1/6 per frame, so after the 0.5 s window roughly 0.4% of
        // the gap is left.
        if (zoomOutTime > 0)
        {
            zoomOutTime -= Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, scaleTo, Time.deltaTime * 10f);
        }

        if (zoomInTime > 0)
        {
            zoomInTime -= Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, scaleTo, Time.deltaTime * 10f);
        }

        // The fades ease _alphaValue toward 0.3 or 1; once the fade-in timer drops below zero, the
        // normal shader is put back.
        if (opacityLessenTime > 0)
        {
            opacityLessenTime -= Time.deltaTime;
            SetMaterialOpacity(0.3f);
        }

        if (opacityLargenTime > 0 )
        {
            opacityLargenTime -= Time.deltaTime;
            SetMaterialOpacity(1);
            if (opacityLargenTime < 0 )
            {
                    ChangeMaterialShader(normalShader);
            }
        }
    }

    /// <summary>
    /// Works only while the agent is on, the time stamp is not -1 and auto move is not paused.
    /// </summary>
    private void CheckAutoMove()
    {
        if (Agent != null && Agent.isActiveAndEnabled == false)
            return;

        if (AgentLowSpeedBeginTime < 0)
            return;

        if (AutoMovePaused() == true)
            return;

		// Within 3 units of the destination, creatures other than Jump and RangedAttack turn
		// toward it and have their velocity set straight at it with magnitude Speed.
		if (AgentIsMoving() && enemyType != EnemyType.Jump && enemyType != EnemyType.RangedAttack && Agent.remainingDistance < 3)
		{
			Vector3 dir = Agent.destination - transform.position;
			Quaternion toRot = Quaternion.LookRotation(dir);
			transform.rotation = Quaternion.Slerp(transform.rotation, toRot, Time.deltaTime * Speed * 2);
			Agent.velocity = dir.normalized * Speed;
		}
        // In effect the time stamp records the last moment the agent ran above
        // AgentLowSpeedThreshold.
        if (Agent.velocity.magnitude < AgentLowSpeedThreshold && AgentLowSpeedBeginTime < 0)
        {
            AgentLowSpeedBeginTime = Time.time;
        }
        else if (Agent.velocity.magnitude > AgentLowSpeedThreshold)
        {
            AgentLowSpeedBeginTime = Time.time;
        }
    }

    /// <summary>
    /// Also stores dis as the stopping distance that AgentIsMoving and the parameterless AgentStop
    /// use later. An inactive agent counts as stopped; an agent with no path does not.
    /// </summary>
    public bool AgentStop(float dis)
    {
        if (Agent.isActiveAndEnabled == false)
            return true;
        Agent.stoppingDistance = dis;

        if (Agent.hasPath)
        {
            if (Agent.remainingDistance <= Agent.stoppingDistance)
            {
                return true;
            }
        }
        return false;
    }

    // Same check against the agent's current stopping distance, which is left unchanged.
    public bool AgentStop()
    {
        return !Agent.isActiveAndEnabled || (Agent.hasPath && Agent.remainingDistance <= Agent.stoppingDistance);
    }


    /// <summary>
    /// True only with an active agent, no path still being computed, a path, nonzero velocity and
    /// the destination further away than the stopping distance.
    /// </summary>
    public bool AgentIsMoving()
    {
        if (Agent.isActiveAndEnabled == false)
            return false;
        if (!Agent.pathPending)
        {
            if (Agent.remainingDistance <= Agent.stoppingDistance)
            {
                return false;
            }
            else if (Agent.velocity.sqrMagnitude == 0f)
            {
                return false;
            }
            else if (!Agent.hasPath)
            {
                return false;
            }
            return true;
        }
        return false;
    }

	/// <summary>
	/// duration overrides the template only when above zero and param only when nonzero. Example:
	/// AddEffect(Slow, 2, 40) stores 2 s and Param 40, sets slowPercent to 40 and so Speed to 60%
	/// of InitialSpeed.
	/// </summary>
	public void AddEffect(HLEffect effect, float duration = -1, float param = 0)
	{
		if(EffectConfigDict.ContainsKey(effect) == false)
		{
			Debug.LogWarning("Illegal effect: " + effect.ToString());
			return;
		}


        // Indexing returns a copy of the struct, so the overrides below leave the template
        // untouched.
        HLEffectConfig config = EffectConfigDict[effect];
        if (duration > 0)
        {
            config.Duration = duration;
        }
        if (param != 0)
        {
            config.Param = param;
        }
        // Re-adding an effect that is already active only refreshes its config. EffectGained is
        // not called again, so the stun trigger does not replay. An active Scale is undone first,
        // so that the new one below applies once.
        if (EffectDict.ContainsKey(effect) == true)
        {
            if (effect == HLEffect.Scale)
            {
                scaleTo = scaleTo / EffectDict[effect].Param;
            }
            EffectDict.Remove(effect);
            EffectDict[effect] = config;
        }
        else
        {
            EffectDict.Add(effect, config);
            EffectGained(effect);
        }
        if (effect == HLEffect.Slow)
        {
            slowPercent = EffectDict[effect].Param;
        }
        if(effect == HLEffect.SpeedUp)
        {
            speedUpPercent = EffectDict[effect].Param;
        }
        // hiding item
        if (effect == HLEffect.Hiding)
        {
                // Starts a 0.5 s fade toward 0.3 opacity, which UpdateStatus carries out on the
                // translucent shader.
                ChangeMaterialShader(translucentShader);
                opacityLessenTime = 0.5f;
        }
        //缩放
        if (effect == HLEffect.Scale)
        {
            zoomOutTime = 0.5f;
            // Scale multiplies the target scale. With a Param of 0.5, a scale of 2 becomes 1, and
            // expiry divides back to 2. Re-adding Scale while it is active first divides by the
            // old Param, so one divide on expiry restores it.
            scaleTo = scaleTo * EffectDict[effect].Param;
        }
        // The fire child is switched off and on so that it is activated again even when it was
        // already showing.
        if(effect == HLEffect.Pimiento)
        {
            if (fireEffect != null)
            {
                fireEffect.SetActive(false);
                fireEffect.SetActive(true);
            }
        }
        //目标停止
        if (effect == HLEffect.Freeze)
        {
            // An existing child named ice is reused; a new copy gets that name so later adds and
            // EffectExpired can find it. Music and Stiffness follow the same pattern with their
            // own names.
            Transform ice = transform.FindChild("ice");
            if (ice != null )
            {
                ice.gameObject.SetActive(true);
            }
            else
            {
                GameObject cube = Instantiate(iceCube);
                cube.transform.parent = transform;
                cube.name = "ice";
                cube.transform.localPosition = Vector3.zero;
                cube.transform.eulerAngles = transform.eulerAngles;
            }
        }
        //音楽
        if (effect == HLEffect.Music)
        {
            Transform music = transform.FindChild("music");
            if (music != null)
            {
                music.gameObject.SetActive(true);
            }
            else
            {
                GameObject notes = Instantiate(musicObj);
                notes.transform.parent = transform;
                notes.name = "music";
                notes.transform.localPosition = new Vector3(0, 1, 0);
                notes.transform.eulerAngles = transform.eulerAngles;
            }
        }
        //痺れる
        if (effect == HLEffect.Stiffness)
        {
            Transform shock = transform.FindChild("paralysis");
            if (shock != null)
            {
                shock.gameObject.SetActive(true);
            }
            else
            {
                GameObject paralysis = Instantiate(paralysisEffect);
                paralysis.transform.parent = transform;
                paralysis.name = "paralysis";
                paralysis.transform.localPosition = new Vector3(0, 0.1f, 0);
                paralysis.transform.eulerAngles = transform.eulerAngles;
            }
        }
        // Applies the new entry to Speed and the flags now rather than on the next UpdateStatus.
        CalculateEffect();
	}

	/// <summary>
	/// Effects removed here keep their side effects: slowPercent, scaleTo, child objects and flags
	/// stay as they are, because CalculateEffect only ever sets flags to true.
	/// </summary>
	public void RemoveEffect(HLEffect effect)
	{
		if(EffectDict.ContainsKey(effect) == true)
		{
			EffectDict.Remove(effect);
            CalculateEffect();
        }
	}

	/// <summary>
	/// Called only when an effect is newly added; the base reacts only to Stun, setting IsStunned
	/// and firing StunTrigger.
	/// </summary>
	protected virtual void EffectGained(HLEffect effect)
	{
        if (effect == HLEffect.Stun)
        {
            ModelAnimator.SetBool("IsStunned", true);
            ModelAnimator.SetTrigger("StunTrigger");
        }
	}

	/// <summary>
	/// Stiffness, Freeze and Music share isStiffness: each expiry clears it, and the
	/// CalculateEffect that follows in UpdateStatus sets it again if another of the three is still
	/// active.
	/// </summary>
	protected virtual void EffectExpired(HLEffect effect)
	{
        if (effect == HLEffect.Stun)
        {
            ModelAnimator.SetBool("IsStunned", false);
        }
        else if (effect == HLEffect.Hiding)
        {
            opacityLargenTime = 0.5f;
            usedHidingItem = false;
        }
        else if (effect == HLEffect.Pimiento)
        {
            usedPimiento = false;
        }
        else if(effect == HLEffect.Stiffness)
        {
            isStiffness = false;
        }
        else if (effect == HLEffect.Freeze)
        {
            isStiffness = false;
            Transform ice = transform.FindChild("ice");
            if (ice != null)
            {
                ice.gameObject.SetActive(false);
            }
        }
        else if (effect == HLEffect.Music)
        {
            isStiffness = false;
            Transform music = transform.FindChild("music");
            if (music != null)
            {
                music.gameObject.SetActive(false);
            }
        }
        else if (effect == HLEffect.Scale)
        {
            zoomInTime = 0.5f;
            // Divides out the Param applied in AddEffect, reading it from EffectDict, which still
            // holds this entry.
            scaleTo = scaleTo / EffectDict[effect].Param;
        }
        else if (effect == HLEffect.Slow)
        {
            slowPercent = 0;
        }
        else if (effect == HLEffect.Sprint || effect == HLEffect.SpeedUp)
        {
            speedUpPercent = 0;
        }
    }

	/// <summary>
	/// Modifiers multiply in a fixed order starting from InitialSpeed. Example: InitialSpeed 1,
	/// SpeedUp 50, Sprint with multiplier 2 and Slow 40 give 1 × 1.5 × 2 × 0.6 = 1.8.
	/// </summary>
	protected virtual void CalculateEffect()
	{
		Speed = InitialSpeed;

		if(EffectDict.ContainsKey(HLEffect.SpeedUp))
		{
			Speed = Speed * (1 + speedUpPercent / 100);
		}
		if(EffectDict.ContainsKey(HLEffect.Sprint))
		{
			Speed = Speed * SprintMultiplier;
		}
		
		if(EffectDict.ContainsKey(HLEffect.Slow))
		{
			Speed = Speed * (1 - slowPercent/100 );
		}
		
        if (EffectDict.ContainsKey(HLEffect.Hiding))
        {
            usedHidingItem = true;
        }
        if (EffectDict.ContainsKey(HLEffect.Pimiento))
        {
            usedPimiento = true;
        }
        if (EffectDict.ContainsKey(HLEffect.Stiffness))
        {
            isStiffness = true;
        }
        if (EffectDict.ContainsKey(HLEffect.Freeze))
        {
            isStiffness = true;
        }
        if(EffectDict.ContainsKey(HLEffect.Music))
        {
            isStiffness = true;
        }
    }

	/// <summary>
	/// The step is scaled by Speed and applied to the transform directly, outside the NavMesh.
	/// Example: (0, 0, 0.1) at Speed 1.8 moves 0.18 units, and MoveDirection records that scaled
	/// step.
	/// </summary>
	public virtual void MoveTo(Vector3 deltaPos, bool canLookAt = true)
	{
        if (CanMove() == false)
            return;

        deltaPos = deltaPos * Speed;

		Vector3 pos = transform.position + deltaPos;

		if (canLookAt)
			transform.LookAt (pos);

		MoveDirection = pos - transform.position;
		transform.position = pos;
	}

	/// <summary>
	/// Blocks movement while an uninterruptable animation plays that the Model's HLCharAnimator
	/// does not allow moving in, and while its Death animation plays.
	/// </summary>
	public virtual bool CanMove()
	{
        //if playing uninterruptable animation can not move
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying") == true
            && Model.GetComponent<HLCharAnimator>().CanCharacterMoveWhileAnimationPlaying() == false)
            return false;

        if(this.ModelAnimator.gameObject.GetComponent<HLCharAnimator>().GetPlayingAnimationType() == HLCharAnimator.HLCharAnimationType.Death)
        {
            return false;
        }

        return true;
	}

    /// <summary>
    /// Does nothing while paused, and AutoMove is false by default, so a first call needs
    /// ResumeAutoMove before it, as Chase does.
    /// </summary>
    public virtual void AutoMoveTo(Vector3 destination)
    {
        if (CanMove() == false)
            return;

        if (AutoMovePaused() == true)
            return;

        AgentLowSpeedBeginTime = Time.time;
            Agent.enabled = true;
            // A new destination is taken only when no path request is pending or the current path
            // is invalid; otherwise the agent is enabled but keeps its old destination.
            if (Agent.pathPending == false || Agent.pathStatus == NavMeshPathStatus.PathInvalid)
            {
                Agent.SetDestination(destination);
                AutoMoveDestination = destination;
            }
            AutoMove = true;
            AutoMoveEnabled = true;
            // Agent and obstacle are switched as a pair: the obstacle is off while the agent
            // drives and back on when it stops.
            Obstacle.enabled = false;
    }

    //stop all
    public virtual void DisableAutoMove()
    {
        // Full stop: unlike PauseAutoMove it also clears AutoMoveEnabled and the chase target, and
        // the -1 time stamp keeps CheckAutoMove idle.
        if (Agent != null)
        {
            Agent.enabled = false;
        }
        if (Obstacle != null)
        {
            Obstacle.enabled = true;
        }
        AutoMove = false;
        AutoMoveEnabled = false;
        ChaseTarget = null;
        AgentLowSpeedBeginTime = -1;
    }

    //stop auto move
    public virtual void PauseAutoMove()
    {
        // Keeps AutoMoveEnabled and ChaseTarget so ResumeAutoMove can carry on; does nothing when
        // already paused.
        if (AutoMovePaused() == true)
            return;

        if (Agent != null)
        {
            Agent.enabled = false;
        }
        if (Obstacle != null)
        {
            Obstacle.enabled = true;
        }
        AutoMove = false;
    }

    /// <summary>
    /// Turns the obstacle off before the agent on and restarts the time stamp, which also lifts the
    /// -1 set by DisableAutoMove. No destination is set; the agent keeps whatever it had.
    /// </summary>
    public virtual void ResumeAutoMove()
    {
        if (AutoMovePaused() == false)
            return;

        if (Obstacle != null)
        {
            Obstacle.enabled = false;
        }
        if (Agent != null)
        {
            Agent.enabled = true;
        }
        AgentLowSpeedBeginTime = Time.time;
        AutoMove = true;
        AutoMoveEnabled = true;
    }

    /// <summary>
    /// Paused just means AutoMove is false, so a creature that never started auto move, or was
    /// disabled, also counts as paused.
    /// </summary>
    public bool AutoMovePaused()
    {
        return (AutoMove == false);
    }

	public bool IsAutoMoveEnabled()
	{
		return (AutoMoveEnabled == true);
	}

    public void SetCamCenter(Vector3 refAxis)
    {
    }

    /// <summary>
    /// damage is not subtracted here; the base acts on HP as it already is, dying at 0 or below and
    /// otherwise playing Hurt unless an uninterruptable animation is on.
    /// </summary>
    public virtual void Hurt(int damage)
    {
        if (HP <= 0)
        {
            HPPercentage = 0;
            Die();
        }
		else
		{
			if(ModelAnimator.GetBool("UninterruptableAnimationPlaying") == false)
				ModelAnimator.Play("Hurt");
        }
	}

	public virtual void Idle()
	{
		PauseAutoMove();
		ModelAnimator.SetBool("Moving", false);
	}

    /// <summary>
    /// Ignored once dead. The destination is the target's position at this moment, so following a
    /// moving target takes repeated calls; stopping distance 0 sends the agent all the way there.
    /// </summary>
    public virtual void Chase(GameObject target)
    {
        if (IsDead == true)
            return;

        ChaseTarget = target;

        ResumeAutoMove();

        Agent.stoppingDistance = 0;
        AutoMoveTo(target.transform.position);
    }

	public virtual void Die()
	{
        // Die and Hurt call each other only on opposite HP signs, so in this class they cannot
        // loop: Die with HP 2 plays Hurt once, and Hurt with HP 0 calls Die once.
        if (HP > 0)
            Hurt(MaxHP);

        ModelAnimator.SetBool("IsDead", true);
        IsDead = true;
        this.GetComponent<BoxCollider>().enabled = false;
        this.GetComponent<NavMeshObstacle>().enabled = false;
	}

	protected virtual void Sprint()
	{
        AddEffect(HLEffect.Sprint);
	}

	protected virtual void Run()
	{
        RemoveEffect(HLEffect.Sprint);
	}

    public virtual void Attack(System.Object data = null)
    {
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying") == true)
            return;

        ModelAnimator.SetTrigger("AttackTrigger");
    }
	public virtual void DoAttack(System.Object data)
	{
	}

	/// <summary>
	/// The shared Hp in GameDataManager is what changes: it gains heal plus EquipRecover, is capped
	/// at MaxHP and is copied into HP. Example: Hp 3, heal 2, recover 1, MaxHP 5 gives 6, capped to
	/// 5.
	/// </summary>
	public virtual void Heal(int heal)
	{
        Singleton<GameDataManager>.Instance.Hp += heal + Singleton<SkillDataManager>.Instance.EquipRecover();
        if (Singleton<GameDataManager>.Instance.Hp > MaxHP)
        {
            Singleton<GameDataManager>.Instance.Hp = MaxHP;
        }
        HP = Singleton<GameDataManager>.Instance.Hp;
        HPPercentage = HP / (float)MaxHP;
	}

    /// <summary>
    /// A duration of 0 or less falls back to the template's 1 s; stunning again while stunned only
    /// refreshes the time.
    /// </summary>
    public virtual void Stun(float duration = 1)
    {
        AddEffect(HLEffect.Stun, duration);
    }

    //explode when dying,for auto destruct object
    public virtual void AutoExplode()
    {
    }

    /// <summary>
    /// Despawned into EnemyPool when that pool spawned it, destroyed otherwise.
    /// </summary>
    public void DieAnimPlayFinished()
    {
        if (PathologicalGames.PoolManager.Pools["EnemyPool"].IsSpawned(transform))
        {
            PathologicalGames.PoolManager.Pools["EnemyPool"].Despawn(transform);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Progress from 0 to 1 through one half of a blink.
    /// </summary>
    private float hurtBlinkCD;
    private bool intensityToMax = false;
    public Color32 hurtColor = new Color32(255, 0, 0, 255);
    Color32 matColor = new Color32();
    /// <summary>
    /// Meant to run every frame while flashing: the emissive intensity ping-pongs between 0 and 1,
    /// turning round and restarting hurtBlinkCD at each end. It grows by 8 × deltaTime per call, so
    /// each swing lasts about 1/8 s.
    /// </summary>
    public void HurtRedFlash()
    {
        mat.SetColor("_Color", hurtColor);
        float intencity = mat.GetFloat("_EmissiveIntensity");
        if (intencity >= 1)
        {
            intensityToMax = false;
            hurtBlinkCD = 0;
        }
        if (intencity <= 0)
        {
            intensityToMax = true;
            hurtBlinkCD = 0;
        }
        hurtBlinkCD += Time.deltaTime * 8;
        if (intensityToMax)
        {
            intencity = Mathf.Lerp(0, 1, hurtBlinkCD);
        }
        else
        {
            intencity = Mathf.Lerp(1, 0, hurtBlinkCD);
        }
        mat.SetFloat("_EmissiveIntensity", intencity);
    }
    
    /// <summary>
    /// Restores the colour saved in Awake and switches emission off.
    /// </summary>
    public void HurtRedFlashEnd()
    {
        mat.SetColor("_Color", matColor);
        mat.SetFloat("_EmissiveIntensity", 0);
    }

    /// <summary>
    /// Turns deltaTime*10 of the way per call, so it has to be called repeatedly to face the
    /// target.
    /// </summary>
    public void LookAtTarget(Transform target)
    {
        Vector3 dir = target.position - transform.position;
        Quaternion toRot = Quaternion.LookRotation(dir);
        transform.rotation = Quaternion.Slerp(transform.rotation, toRot, Time.deltaTime * 10);
    }

    /// <summary>
    /// Renderer.materials returns this object's own material instances, so the shader change
    /// affects only this creature.
    /// </summary>
    public void ChangeMaterialShader(Shader s)
    {
        Material[] ms = MeshBody.GetComponent<Renderer>().materials;
        for (int i = 0; i < ms.Length; i++)
        {
            ms[i].shader = s;
        }
    }

    /// <summary>
    /// Reads the opacity from the first material only and writes one eased step to all of them;
    /// UpdateStatus repeats this while its fade timer runs.
    /// </summary>
    protected void SetMaterialOpacity(float toOpacity )
    {
        Material[] ms = MeshBody.GetComponent<Renderer>().materials;
            float opacity = ms[0].GetFloat("_alphaValue");
            opacity = Mathf.Lerp(opacity, toOpacity, Time.deltaTime * 10);
            for (int i = 0; i < ms.Length; i++)
            {
                    ms[i].SetFloat("_alphaValue", opacity);
            }
    }

    /// <summary>
    /// Reuses the Thunder grandchild when a ThunderEffect child exists; a new copy is renamed
    /// ThunderEffect so the next call finds it.
    /// </summary>
    public void AddThunderEffect()
    {
        if (transform.Find("ThunderEffect") != null)
        {
            GameObject thunder = transform.Find("ThunderEffect").Find("Thunder").gameObject;
            thunder.SetActive(true);
        }
        else
        {
            GameObject thunder = Instantiate(thunderEffect);
            thunder.transform.parent = transform;
            thunder.transform.localPosition = new Vector3(0, 0.1f, 0);
            thunder.name = "ThunderEffect";
        }
    }

    /// <summary>
    /// Replaces the whole material array of MeshBody's renderer.
    /// </summary>
    public void ChangeMaterial(Material[] m)
    {
        MeshBody.GetComponent<Renderer>().materials = m;
    }
}
