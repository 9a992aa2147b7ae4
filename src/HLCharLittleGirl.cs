/*
 * Drives the playable girl character. Awake reads speed, flight stamina and skill modifiers from
 * singleton data managers, and each UpdateStatus tick drains stamina while Flying and refills it
 * otherwise; hitting zero forces EndFly and blocks flight and sprint until a recovery window
 * passes. A mouse press goes through NormalAction, which either starts flight or drops carried
 * stars. PickUpEnergy, PutDownEnergy and OpenChest share curCarryStarNums and scale InitialSpeed
 * by the pickUpSpeed percentage. GainEnergy advances curStateIndex through three energy thresholds
 * that Start loads, so Start must run before any energy is gained.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HLCharLittleGirl : HLMainCharacter
{
    #region var

    //HLCharLittleGirl
    public float Stamina;
    public float MaxStamina;
    public float StaminaPercentage;
    /// <summary>
    /// Stamina drained per second while Flying; StaminaRecoveryPerSecond refills it in every other
    /// state. Awake overwrites both from game data.
    /// </summary>
    public float StaminaUsagePerSecond;
    public float StaminaRecoveryPerSecond;

    /// <summary>
    /// Time.time of the last forced landing, compared against staminaRecoveryTime to clear the
    /// exhaustion lock.
    /// </summary>
    private float lastExhaustTime;
    /// <summary>
    /// Set by checkStamina when stamina would drop below zero. While it is true, UpdateStatus ends
    /// flight each tick and Sprint does nothing.
    /// </summary>
    private bool isRecoveringFromExhaust;

    /// <summary>
    /// Seconds a full refill takes, recomputed each UpdateStatus as MaxStamina /
    /// StaminaRecoveryPerSecond; 100 / 20 gives 5 seconds.
    /// </summary>
    private float staminaRecoveryTime;

    //audio
    public AudioSource AudioHurt;
    public AudioSource AudioUseItem;
    public AudioSource AudioDead;
    public AudioSource AudioAttack;
    public float _HurtIntervalAtNight;
    private float _LastHurtTimeAtNight;

    //Bullet
    public GameObject BulletPrefab;
    public GameObject BulletSpawn;

    //ItemSpawn
    public int _SpawnItemPerEnergyCnt;
    public GameObject _SpawnItemPrefab;
    /// <summary>
    /// Energy added by GainEnergy since the last reset. It is cleared while hiding or when it
    /// reaches _SpawnItemPerEnergyCnt.
    /// </summary>
    public int _EnergyGained;

    //Effect
    public Material UnrealMat;
    public Material EntityMat1;
    public Material EntityMat2;

    public Texture texture1;
    public Texture texture2;

    private Material curMat;

    /// <summary>
    /// Cumulative energy thresholds for the three girl states, filled in Start from the current
    /// dungeon data.
    /// </summary>
    private int[] GrilNeedEnergy;
    /// <summary>
    /// Starts at 0 and is only raised by GainEnergy, which stops it at the last index, 2.
    /// </summary>
    public int curStateIndex;

    private GameObject starImage;

    //显示六芒星图片的时间
    public float starImageShowTime;
    //抬升六芒星图片的时间
    private float starImageLiftTime;

    /// <summary>
    /// Animator of the hand windmill found by tag; its Dashing flag mirrors the model's.
    /// </summary>
    protected Animator windAnimator;
    protected GameObject flyWindmill;
    protected GameObject windMill;

    /// <summary>
    /// Visuals for the first and second carried star, found under the object tagged EnergyPivot.
    /// </summary>
    public GameObject pickUpEnergy;

    public GameObject pickUpEnergy1;

    /// <summary>
    /// Percentage speed cut while carrying: 50 halves the speed. Awake may replace it with the
    /// skill's value.
    /// </summary>
    public float pickUpSpeed = 50;

    /// <summary>
    /// Stars carried, from 0 to carryStarMaxNums. Awake sets that limit to 2 when the carry-two
    /// skill is equipped, otherwise 1.
    /// </summary>
    public int curCarryStarNums;

    public int carryStarMaxNums = 1; //可搬运物体的上限，不同的搬运力技能，可搬运数量不一样

    private Rigidbody rigidBody;
    #endregion

    #region init
    private void Awake()
    {
        base.Awake();

        Type = HLCharType.LittleGirl;

        // The skill manager gets GirlSpeed by ref and may adjust it in place before it is copied
        // into Speed and InitialSpeed.
        Singleton<SkillDataManager>.Instance.EquipAddSpeedTrigger(ref HLSingleton<HLGameController>.Instance.GirlSpeed);
        
        Speed = HLSingleton<HLGameController>.Instance.GirlSpeed;
        InitialSpeed = Speed;

        MaxStamina = Singleton<GameDataManager>.Instance.FlyStamina;
        // Stamina resumes from stored game data rather than starting full. StaminaPercentage stays
        // 1 until the first UpdateStatus recomputes it.
        Stamina = Singleton<TableDataManager>.Instance.GetGameData.curFlyStamina;
        StaminaUsagePerSecond = Singleton<TableDataManager>.Instance.GetGameData.staminaUsagePerSecond;
        StaminaRecoveryPerSecond = Singleton<TableDataManager>.Instance.GetGameData.staminaRecoveryPerSecond;
        StaminaPercentage = 1.0f;

        IsCanBeAttack = true;

        //六芒星引导提示
        starImage = transform.Find("StarHint01").gameObject;

        //风车
        windMill = GameObject.FindWithTag("windWillPivot");
        windAnimator = windMill.GetComponent<Animator>();
        flyWindmill = Model.transform.Find("Windmill_Fly").gameObject;
        SetFlyWindmillActive(false);

        IsEntity = true;

        GameObject pivot = GameObject.FindWithTag("EnergyPivot");
        pickUpEnergy = pivot.transform.Find("Energy").gameObject;
        pickUpEnergy1 = pivot.transform.Find("Energy1").gameObject;
        // Both carried-star visuals start hidden because nothing is carried yet.
        pickUpEnergy.SetActive(false);
        pickUpEnergy1.SetActive(false);

        //携带星星技能
        if (Singleton<SkillDataManager>.Instance.addPickUpSpeed)
            pickUpSpeed = Singleton<SkillDataManager>.Instance.AddPickUpSpeedTrigger();
        carryStarMaxNums = Singleton<SkillDataManager>.Instance.EquipCarryTwoStar() ? 2 : 1;

        rigidBody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Loads the three thresholds for the current dungeon and resets the state index that
    /// GainEnergy uses.
    /// </summary>
    protected void Start()
    {
        base.Start();
        GrilNeedEnergy = new int[3] {Singleton<CutSceneManager>.Instance.GetCurDungeonData.GirlState_1,
                                    Singleton<CutSceneManager>.Instance.GetCurDungeonData.GirlState_2,
                                    Singleton<CutSceneManager>.Instance.GetCurDungeonData.GirlState_3 };
        curStateIndex = 0;
        
    }
    #endregion

    public void SetGirlSpeed(float val)
    {
        InitialSpeed = val;
    }

    public override void Hurt(int damage)
    {
        // && binds tighter than ||, so damage is ignored when the girl is invulnerable and also
        // hiding, or when she cannot be attacked.
        if (IsInvunerable && IsHiding || IsCanBeAttack == false)
            return;

        // The amulet replaces every hit's damage with 1.
        if (Singleton<SkillDataManager>.Instance.EquipAmulet())
            damage = 1;

        base.Hurt(damage);


        AudioHurt.Play();        
        // Gravity is switched back on, so a girl hit mid-air is no longer held up.
        rigidBody.useGravity = true;
    }

    /// <summary>
    /// Adds energy through the base, then compares the controller's total CurEnergy with the
    /// threshold at curStateIndex. At most one state advances per call, even if several thresholds
    /// have been passed.
    /// </summary>
    public override void GainEnergy(int energyAmount)
    {
        base.GainEnergy(energyAmount);
        _EnergyGained += energyAmount;

        // Advances only while the index is below the last slot of both GrilNeedEnergy and
        // shaderInfo, so the incremented index stays valid in each.
        if (curStateIndex < GrilNeedEnergy.GetLength(0) - 1 &&
                curStateIndex < HLSingleton<HLConfig>.Instance.shaderInfo.GetLength(0) - 1)
            if (HLSingleton<HLGameController>.Instance.CurEnergy >= GrilNeedEnergy[curStateIndex])
            {
                int prevEnergy = GrilNeedEnergy[curStateIndex];
                curStateIndex++;
				// Before the final state, the UI round is sized to the gap to the next threshold.
				// With thresholds 10, 25, 45 and a move from index 0 to 1, EnergyAmountInLevel =
				// 25 - 10 = 15.
				if (curStateIndex < GrilNeedEnergy.GetLength (0) - 1) {
					HLSingleton<HLGameController>.Instance._EnergyGainAmountThisRound = 0;
					HLSingleton<HLGameController>.Instance.EnergyAmountInLevel = GrilNeedEnergy [curStateIndex] - prevEnergy;
					HLSingleton<HLGameController>.Instance.UIStartRoration = true;
				}

                if (curStateIndex >= HLSingleton<HLConfig>.Instance.State - 1)
                    IsCanBeAttack = true;
                SetShaderEffect(HLSingleton<HLConfig>.Instance.shaderInfo[curStateIndex]);
                HLSingleton<HLGameController>.Instance.LittleGirlState = curStateIndex;
            }
    }

    /// <summary>
    /// The speed cut applies only on the first star: with Speed 10 and pickUpSpeed 50, InitialSpeed
    /// becomes 10 * (1 - 0.5) = 5. A second star only shows its visual.
    /// </summary>
    public void PickUpEnergy()
    {
        if (curCarryStarNums < carryStarMaxNums)
        {
            PickUpAction();
            if (curCarryStarNums == 0)
            {
                SetGirlSpeed(Speed * (1.0f - pickUpSpeed / 100));
                pickUpEnergy.SetActive(true);
            }
            else if (curCarryStarNums == 1)
            {
                pickUpEnergy1.SetActive(true);
            }

            curCarryStarNums++;
        }
    }

    /// <summary>
    /// Spawns one energy sphere per carried star at FaceTo, shifting each by one unit along x. It
    /// then sets InitialSpeed to Speed * 100 / (100 - pickUpSpeed), the inverse of the pickup
    /// factor, so with pickUpSpeed 50 a Speed of 5 gives 10.
    /// </summary>
    public void PutDownEnergy()
    {
        pickUpEnergy.SetActive(false);
        pickUpEnergy1.SetActive(false);

        for (int i = 0; i < curCarryStarNums; i++)
        {
            GameObject energy = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
            HLSingleton<HLSceneController>.Instance.AddObject(energy, HLSceneController.LayerType.Energies);
            energy.transform.position = FaceTo.transform.position + new Vector3(i, 0, 0);
            energy.transform.localRotation = Quaternion.identity;

            energy.GetComponent<HLEnergySphere>().PutDown();
        }

        SetGirlSpeed(Speed * 100 / (100 - pickUpSpeed));

        curCarryStarNums = 0;
    }

    /// <summary>
    /// Pays needStars from the carried stars. Carrying 2 and needing 1 keeps one star and hides
    /// only the second visual. Carrying 1 and needing 1 empties the hands, plays the put-down
    /// animation and restores speed as PutDownEnergy does.
    /// </summary>
    public void OpenChest(int needStars)
    {
        if (needStars < curCarryStarNums)
        {
            curCarryStarNums -= needStars;
            pickUpEnergy1.SetActive(false);
        }
        else
        {
            curCarryStarNums = 0;
            PutDownAction();
            pickUpEnergy.SetActive(false);
            pickUpEnergy1.SetActive(false);
            SetGirlSpeed(Speed * 100 / (100 - pickUpSpeed));
        }
    }

    /// <summary>
    /// Maps the left button's press and release to NormalAction and StopNormalAction, but only in
    /// the LittleGirlNormal stage and when not hiding.
    /// </summary>
    public override void MouseEvent ()
    {
		if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal)
        {
            if (IsHiding)
                return;

			if (Input.GetMouseButtonDown(0))
			{
				NormalAction();
			}
			if (Input.GetMouseButtonUp(0))
			{
				StopNormalAction();
			}
        }
    }

    #region status
    protected override void UpdateStatus()
    {
        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }

        base.UpdateStatus();

        if (IsHiding)
        {
            _EnergyGained = 0;
            // While hiding, HP mirrors the BigDaddy creature's HP.
            HP = HLSingleton<HLGameController>.Instance.BigDaddy.GetComponent<HLCreature>().HP;
        }
        else
        {
            if (_EnergyGained >= _SpawnItemPerEnergyCnt)
                _EnergyGained = 0;
        }

        staminaRecoveryTime = MaxStamina / StaminaRecoveryPerSecond;

        // The lock lifts once stamina is above zero and a full refill time has passed since the
        // last forced landing.
        if (isRecoveringFromExhaust == true && Stamina > 0 && Time.time-lastExhaustTime > staminaRecoveryTime)
            isRecoveringFromExhaust = false;

        if (stat == HLMainCharStatus.Flying)
        {
            //stamina update
            Stamina = checkStamina(Stamina - StaminaUsagePerSecond * Time.deltaTime, MaxStamina);

            // checkStamina may have just flagged exhaustion, so the landing time is stamped and
            // flight ends.
            if (isRecoveringFromExhaust == true)
            {
                lastExhaustTime = Time.time;
                EndFly();
            }
        }
        else
        {
            //stamina update
            Stamina = checkStamina(Stamina + StaminaRecoveryPerSecond * Time.deltaTime, MaxStamina);
        }
        // checkStamina keeps Stamina within 0..MaxStamina, so this fraction stays within 0..1; 30
        // of 120 gives 0.25.
        StaminaPercentage = Stamina / MaxStamina;

        // The star hint hides starImageShowTime seconds after the time passed to
        // SetStarImageLiftTime.
        if (starImage.activeSelf == true && Time.time - starImageLiftTime >= starImageShowTime)
            SetStarImageVisible(false);

        // Every state other than Flying hides the flight windmill and restores gravity.
        if (stat != HLMainCharStatus.Flying)
        {
            flyWindmill.SetActive(false);
            rigidBody.useGravity = true;
        }
    }

    //设置六芒星图片的抬升时间
    public void SetStarImageLiftTime(float t)
    {
        this.starImageLiftTime = t;
    }
    #endregion

    #region status

    public bool GetIsRecoveringFromExhaust()
    {
        return isRecoveringFromExhaust;
    }

    /// <summary>
    /// Clamps stamina to 0..maxStamina and updates the exhaustion flag as it does so. Going above
    /// the maximum clears the flag and going below zero sets it. A value of exactly 0 changes
    /// neither.
    /// </summary>
    private float checkStamina(float stamina, float maxStamina)
    {
        if(stamina > maxStamina)
        {
            stamina = maxStamina;
            isRecoveringFromExhaust = false;
        }else if(stamina < 0)
        {
            stamina = 0;
            isRecoveringFromExhaust = true;
        }

        return stamina;
    }

    protected override void Run()
    {
        base.Run();
        ModelAnimator.SetBool("Dashing", false);
        windAnimator.SetBool("Dashing", false);
    }

    /// <summary>
    /// While sprinting, axis input is ignored and the girl moves toward FaceTo's position by
    /// deltaTime along the normalized direction.
    /// </summary>
    public override void MoveTo(float HAxis, float VAxis, float deltaTime)
    {
        if (stat == HLMainCharStatus.Sprint)
        {
            Vector3 deltaPos = (FaceTo.transform.position - transform.position).normalized * deltaTime;
            base.MoveTo(deltaPos, true);
        }
        else
            base.MoveTo(HAxis, VAxis, deltaTime);
    }

    public override void MoveTo(Vector3 deltaPos, bool canLookAt = true)
    {
        base.MoveTo(deltaPos, true);
    }
    
    public override void Die()
    {
        //死亡逻辑加到基类里了
        base.Die();

        AudioDead.Play();
    }

    /// <summary>
    /// Sprint is refused during exhaustion recovery. Otherwise Dashing is set on both animators,
    /// and Run clears it again.
    /// </summary>
    protected override void Sprint()
    {
        if (isRecoveringFromExhaust) return;

        base.Sprint();
        ModelAnimator.SetBool("Dashing", true);
        windAnimator.SetBool("Dashing", true);
    }

    public override void SpawnAction()
    {
        base.SpawnAction();
    }

	#endregion

	#region input
	/// <summary>
	/// Ignored while paused or during an uninterruptible animation. With empty hands a press starts
	/// flight; with any stars carried, the press drops them all.
	/// </summary>
	public override void NormalAction()
	{
        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }

        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying"))
            return;

        if (curCarryStarNums == 0)
        {
            StartFly();
        }
        else
        {
            PutDownAction();
            PutDownEnergy();
        }
    }

    /// <summary>
    /// Release ends flight only when nothing is carried, matching the branch in NormalAction.
    /// </summary>
    public override void StopNormalAction()
    {
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying"))
            return;

        base.StopNormalAction();

        if (curCarryStarNums == 0)
        {
            EndFly();
        }
    }

	/// <summary>
	/// Outside the Interact status the girl is returned to Run instead of going through the base.
	/// </summary>
	public override void StopInteract()
	{
		if (stat == HLMainCharStatus.Interact)
			base.StopInteract();
		else
			Run();
	}

    protected override void DoInteract()
    {
        base.DoInteract();
        if (AudioUseItem != null)
        {
            AudioUseItem.Play();
        }
    }
    /// <summary>
    /// An empty slot returns early, so the base never sees a None item.
    /// </summary>
    public override void UseItemBySlot(int slot)
    {
        HLItemController.HLItemID itemID = FindItemBySlot(slot);
        if (itemID == HLItemController.HLItemID.None)
            return;

        base.UseItemBySlot(slot);
    }

    protected override void PostUseItem(HLItemController.HLItemID itemID)
    {
        base.PostUseItem(itemID);

        if (AudioUseItem != null)
        {
            AudioUseItem.Play();
        }
    }
    #endregion

    #region input helper

	public void BeInteract (GameObject sender, System.Object data = null)
	{
        HLSingleton<HLGameController>.Instance.SwitchChar(false);
    }
    /// <summary>
    /// Y switches character the same way BeInteract does; every other key goes to the base handler.
    /// </summary>
    public override void ProcessCommand(KeyCode key)
    {
        if (key == KeyCode.Y) //debug
        {
            HLSingleton<HLGameController>.Instance.SwitchChar(false);
        }
        else
        {
            base.ProcessCommand(key);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (HLSingleton<HLGameController>.Instance.IsWin &&
            other.GetComponent<HLCharBigDaddy>() != null &&
            Type == HLCharType.LittleGirl &&
            stat == HLMainCharStatus.InBox)
        {
        }
    }
    #endregion

    public void playGainEneryParticle()
    {
        GameObject GainEnergyParticle = Model.transform.Find("FX_Light_FindItem01").gameObject;
        GainEnergyParticle.SetActive(true);
        GainEnergyParticle.GetComponent<ParticleSystem>().Play();
    }
    #region animation


    /// <summary>
    /// Sets the carry blend, fires PickUp and hides the hand windmill. PutDownAction reverses these
    /// but skips the animator when it is not initialized.
    /// </summary>
    public void PickUpAction()
    {
        ModelAnimator.SetFloat("Blend", 1);
        ModelAnimator.SetTrigger("PickUp");
        SetWindmillInHandActive(false);
    }

    public void PutDownAction()
    {
        if (ModelAnimator.isInitialized)
        {
            ModelAnimator.SetFloat("Blend", 0);
            ModelAnimator.SetTrigger("PutDown");
        }
        SetWindmillInHandActive(true);
    }

    /// <summary>
    /// StartPreyAction, PlayPreyAction and OutLevelAction step through IsStartPrey, IsPrey and
    /// IsOutLevel, each clearing the previous flag.
    /// </summary>
    public void StartPreyAction()
    {
        ModelAnimator.SetBool("IsStartPrey", true);
    }

    public void PlayPreyAction()
    {
        ModelAnimator.SetBool("IsStartPrey", false);
        ModelAnimator.SetBool("IsPrey", true);
    }

    public void OutLevelAction()
    {
        
        ModelAnimator.SetBool("IsPrey", false);
        ModelAnimator.SetBool("IsOutLevel", true);
    }

    /// <summary>
    /// Enters Flying and sets InitialSpeed to the skill's fly speed; EndFly restores the
    /// controller's GirlSpeed.
    /// </summary>
    public void StartFly()
    {
        stat = HLMainCharStatus.Flying;
        ModelAnimator.SetBool("StartFly", true);
        SetWindmillInHandActive(false);

        float flySpeed = Singleton<SkillDataManager>.Instance.AddFlySpeedTrigger();
        SetGirlSpeed(flySpeed);
    }
    public void WindmillFly()
    {
        if(flyWindmill)
        {
            flyWindmill.GetComponent<Animator>().SetBool("Flying", true);
        }
        
    }

    public void EndFly()
    {
        ModelAnimator.SetBool("StartFly", false);
        stat = HLMainCharStatus.Normal;
        SetGirlSpeed(HLSingleton<HLGameController>.Instance.GirlSpeed);
        if (flyWindmill.activeSelf)
        {
            flyWindmill.GetComponent<Animator>().SetBool("Flying", false);
        }
    }

    /// <summary>
    /// Tells the controller about the win, then a coroutine opens skill selection.
    /// </summary>
    public void WinAction()
    {
        ModelAnimator.SetBool("IsOutLevel", true);

        HLSingleton<HLGameController>.Instance.Win();

        //弹出技能选择界面
        StartCoroutine( ShowSelectSkillUI() );
    }

    /// <summary>
    /// Waits 2 seconds, plays the scale tweens on the exp and heart UI, then shows skill selection.
    /// </summary>
    IEnumerator ShowSelectSkillUI()
    {
        yield return new WaitForSeconds(2.0f);

        HLSingleton<HLGameUI>.Instance.UIExp.GetComponent<HLUIPlayerExp>().TweenScalePlay();
        HLSingleton<HLGameUI>.Instance.UIHeart.GetComponent<HLUIStatArea>().TweenScalePlay();

        HLSingleton<HLGameUI>.Instance.ShowSelectSkillUI();
    }
    #endregion

    #region shader
    /// <summary>
    /// Replaces the body renderer's shared materials with EntityMat1 and EntityMat2.
    /// </summary>
    public void SetShaderEffect(HLConfig.ShaderEffect shaderEffect)
    {
        MeshBody.GetComponent<Renderer>().sharedMaterials = new Material[2] { EntityMat1, EntityMat2 };
    }
    #endregion

    public void SetStarImageVisible(bool IsVisible)
    {
        starImage.SetActive(IsVisible);
    }

    //设置飞行风车的状态
    public void SetFlyWindmillActive(bool IsActive)
    {
        if (flyWindmill)
        {
            flyWindmill.SetActive(IsActive);
        }

    }

    //设置小女孩手中风车的状态
    public void SetWindmillInHandActive(bool IsActive)
    {
        if (windMill)
        {
            windMill.SetActive(IsActive);
        }

    }
}
