/*
 * Drives the little girl of the tutorial 3 level. After loading she walks herself to the start
 * block, and from then on FixedUpdate reads cross-platform axes and moves her relative to the
 * camera's yaw. Update runs flight, a stamina pool and the blinking during her invincible time
 * after an enemy hit. Trigger handlers deal with water deaths, carried energy brought to the chest
 * and the finish block, and enemy damage. Hiding stops the replay recording and starts an inverse
 * replay; once its finish callback has zoomed the camera back out, Switch hands camera and control
 * to the big daddy.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using System;

public class CharLittleGirl_3 : MonoBehaviour
{
    /// <summary>
    /// Units per second for input movement, applied as a multiplier in MoveTo(Vector3); carrying
    /// energy changes it through SetGirlSpeed.
    /// </summary>
    public float Speed = 3f;
    public float InitialSpeed;

    /// <summary>
    /// With the defaults a full pool lasts 10 / 5 = 2 seconds of flight and refills in 2 seconds on
    /// the ground.
    /// </summary>
    public float Stamina = 10f;
    public float MaxStamina = 10f;
    public float StaminaPercentage = 1f;
    public float StaminaUsagePerSecond = 5f;
    public float StaminaRecoveryPerSecond = 5f;
    public int needTouchStarNums = 2;
    /// <summary>
    /// Target y that Flying eases toward and also caps at.
    /// </summary>
    public float flyingHeight = 0.5f;
    /// <summary>
    /// The water trigger kills her only when her y is above this and she is not flying.
    /// </summary>
    public float waterHeight = 0.35f;
    public float flyingMultiplier = 10f;
    /// <summary>
    /// Percent of Speed lost while she carries energy, so 50 halves 3 to 1.5. It must stay below
    /// 100, because putting the energy down divides by 100 - pickUpSpeed.
    /// </summary>
    public float pickUpSpeed = 50f;

    private float lastExhaustTime;
    /// <summary>
    /// Set and cleared only by checkStamina, and cleared in Update after the recovery wait.
    /// </summary>
    private bool isRecoveringFromExhaust;
    private float staminaRecoveryTime;

    public Vector3 MoveDirection;
    public Animator ModelAnimator;
    public Rigidbody rigidbody;
    public CapsuleCollider capsuleCollider;
    public BoxCollider boxCollider;
    public AudioSource audioGainStar;
    public AudioSource audioPutIntPool;

    public int curTouchStarNums;
    public bool hasTouchAllStars;
    public float originalheight;
    public bool isFlying;
    private bool inFlying;
    public bool isDead;
    public Light MainLight;
    public Light MainLight_Night;

    public SmoothFollow smoothFollow;
    public GameObject BigDaddy;
    public bool isBeginNight;
    public GameObject Model;
    protected GameObject MeshBody;
    public Animator windmill_Fly;

    public bool isPickUp;
    public GameObject pickUpEnergy;
    public HLChest_3 chest_3;
    public GameObject FaceTo;
    private GameObject windMill;

    public UIInteractButton_3 interactBtn;
    public HLChestEnergyTip finishTip;
    public bool canFly;


    /// <summary>
    /// Per-frame step factor for the walk to the start block; MoveTo multiplies it by Speed, giving
    /// 0.02 * 3 = 0.06 units a frame.
    /// </summary>
    private float moveSpeed = 0.02f;
    /// <summary>
    /// Time of the last enemy hit; it both gates new damage and times the blinking.
    /// </summary>
    private float curTime;
    public float hurtInterval = 2f;
    public bool isInInvincible;
    /// <summary>
    /// Seconds between renderer toggles while she is invincible.
    /// </summary>
    private float blinkCD = 0.05f;
    private float blinkCurTime;

    private bool isInHiding;

    private bool isFail;
    public bool InGrass;
    public SkinnedMeshRenderer MeshBodyRender;
    public static Action<int> PlayCartoonDelegate;

    public GameObject Box;

    public GameObject restartBtn;
    public GameObject gameUI;
    public GameObject uiRoot;
    public GameObject pauseUI;
	/// <summary>
	/// Caches components and scene objects by name and tag, so the children Model, MeshBody,
	/// Windmill_Fly and FaceTo and the SamllChest object must exist. The big daddy starts inactive
	/// and the camera follows the girl until Switch.
	/// </summary>
	void Awake ()
	{
		RenderSettings.ambientIntensity = 0f;

		ModelAnimator = GetComponentInChildren<Animator> ();
		rigidbody = GetComponent<Rigidbody> ();
		capsuleCollider = GetComponent<CapsuleCollider> ();
		boxCollider = GetComponent<BoxCollider> ();
		audioGainStar = GetComponent<AudioSource> ();

		windMill = GameObject.FindWithTag ("windWillPivot");
		Model = transform.FindChild ("Model").gameObject;
		MeshBody = Model.transform.FindChild ("MeshBody").gameObject;
		windmill_Fly = Model.transform.FindChild ("Windmill_Fly").GetComponent<Animator> ();
	
		BigDaddy.SetActive (false);
	    smoothFollow.Target = gameObject;
		FaceTo=transform.FindChild("FaceTo").gameObject;
		chest_3 = GameObject.Find("SamllChest").GetComponentInChildren<HLChest_3>();

        smoothFollow.ZoomOutFinishDelegate +=new Action(ZoomOutFinish);
        // The HUD stays hidden until GameController1.PlayFinish turns it on after a cartoon.
        gameUI.SetActive(false);
	}

    void Start()
    {
        // The replay raises StartInverse when inverse playback begins and FinishInverseReplay when
        // it ends; both are steps of the hand-off that StartHiding begins.
        HLSingleton<HLReplay_3>.Instance.StartInverseReplayCallBack += new Action(StartInverse);
        HLSingleton<HLReplay_3>.Instance.FinishInverseReplayCallback += new Action(FinishInverseReplay);

        // Once loading finishes she starts walking to the start block.
        UILoadingProgress.LoadingProgressFinishCallBack += EnterGameAction;
    }

    // Takes back what Awake and Start subscribed, so a reloaded guide calls no handler of this
    // destroyed girl. The replay may already be gone with the scene.
    void OnDestroy()
    {
        smoothFollow.ZoomOutFinishDelegate -= new Action(ZoomOutFinish);
        HLReplay_3 replay = HLSingleton<HLReplay_3>.Instance;
        if (replay != null)
        {
            replay.StartInverseReplayCallBack -= new Action(StartInverse);
            replay.FinishInverseReplayCallback -= new Action(FinishInverseReplay);
        }
        UILoadingProgress.LoadingProgressFinishCallBack -= EnterGameAction;
    }

    private void EnterGameAction()
    {
        // Flattened to the ground plane so she turns and walks only horizontally toward the start
        // block.
        Vector3 temp_Pos = HLSingleton<GameController1>.Instance.GameStartBlock.position - transform.position;
        temp_Pos.y = 0;
        transform.forward = temp_Pos;
        StartCoroutine(MoveLitteGirl(temp_Pos));
    }



    /// <summary>
    /// Walks along the direction fixed in EnterGameAction, one step per frame, until she is within
    /// 0.1 units of the start block horizontally. The step must stay under that window's 0.2 width
    /// or she could walk past it; the default 0.06 fits. On arrival she starts the level timer,
    /// plays cartoon 1 through PlayCartoonDelegate and reports the mission begun.
    /// </summary>
    IEnumerator MoveLitteGirl(Vector3 dir)
    {
        bool isMove = true;
        while (isMove)
        {
            MoveTo(dir.normalized * moveSpeed);
            ModelAnimator.SetBool("Moving", true);
            Vector3 vec = HLSingleton<GameController1>.Instance.GameStartBlock.position - transform.position;
            vec.y = 0;
            if (vec.magnitude < 0.1f)
            {
                isMove = false;
                this.StopCoroutine("MoveLitteGirl");
                HLSingleton<GameController1>.Instance.startTime = true;
                ModelAnimator.SetBool("Moving", false);
                PlayCartoonDelegate(1);

                TDGAMission.OnBegin("tutorial 3");

                gameUI.SetActive(false);

                
            }

            yield return null;
        }
       
    }

    void FixedUpdate()
	{
		// Input is ignored until GameController1 allows operation, and while she is dead, the game
		// is paused or she is hidden in the box.
		if (!HLSingleton<GameController1>.Instance.CanOperate || isDead||HLSingleton<GameController1>.Instance.isGamePause||isInHiding) {
			return;
		}

        float HAxis = CrossPlatformInputManager.GetAxis("Horizontal");
        float VAxis = CrossPlatformInputManager.GetAxis("Vertical");
        MoveTo(HAxis, VAxis, Time.fixedDeltaTime);
	}

	/// <summary>
	/// Rotates the stick input by the camera's yaw only, so pushing up walks away from the camera
	/// whatever its pitch: with a yaw of 90 degrees, vertical input 1 becomes (1, 0, 0). The result
	/// is normalized so diagonals are not faster, then scaled by deltaTime and by Speed in the
	/// other overload, e.g. 3 * 0.02 = 0.06 units per physics step.
	/// </summary>
	public void MoveTo (float HAxis, float VAxis, float deltaTime)
	{
		// With no input the walk animation stops and she stays where she is.
		if (Mathf.Approximately (HAxis, 0f) && Mathf.Approximately (VAxis, 0f)) {
			ModelAnimator.SetBool ("Moving", false);
			return;
		}

		// While flying the walk cycle is off and the windmill animation from Flying shows instead.
		if (!isFlying) {
			ModelAnimator.SetBool ("Moving", true);
		} 
		else {
			ModelAnimator.SetBool ("Moving", false);
		}

		float x = HAxis;
		float z = VAxis;

        Vector3 cameraAngle = Camera.main.transform.eulerAngles;
        cameraAngle.x = 0;
        cameraAngle.z = 0;

        Vector3 horizontal = new Vector3(x,0,0);
        horizontal = Quaternion.Euler(cameraAngle) * horizontal;

        Vector3 vertical = new Vector3(0,0,z);
        vertical = Quaternion.Euler(cameraAngle) * vertical; 

        x = horizontal.x + vertical.x;
        z = horizontal.z + vertical.z;

		Vector3 direction = new Vector3 (x, 0f, z);
		direction.Normalize ();
		MoveTo (direction * deltaTime);
	}

	/// <summary>
	/// Moves by deltaPos * Speed on the transform, not through the rigidbody, turning to face the
	/// target point first; MoveDirection records the step taken.
	/// </summary>
	public void MoveTo (Vector3 deltaPos)
	{
		deltaPos *= Speed;

		Vector3 position = transform.position + deltaPos;
		transform.LookAt (position);
		MoveDirection = position - transform.position;
		transform.position = position;
	}

	void Update ()
	{
		if (isDead) {
			return;
		}
		//Flying Related
		if (isFlying) {
			Flying ();
			// Drains at StaminaUsagePerSecond; checkStamina clamps at 0 and marks exhaustion.
			Stamina = checkStamina (Stamina - StaminaUsagePerSecond * Time.deltaTime, MaxStamina);
            // Keeps restarting the clock while she flies after exhausting, so the recovery wait
            // counts from her last moment in the air.
            if(isRecoveringFromExhaust){
                lastExhaustTime = Time.time;
            }
		} else {
			Landing ();
            // The recovery wait equals a full refill time, 10 / 5 = 2 s by default. The exhaust
            // flag clears only after that long on the ground with some stamina back, or earlier if
            // checkStamina finds the pool full.
            staminaRecoveryTime = MaxStamina / StaminaRecoveryPerSecond;
            if (isRecoveringFromExhaust && Stamina > 0 && (Time.time - lastExhaustTime > staminaRecoveryTime)){
                isRecoveringFromExhaust = false;
            }
			Stamina = checkStamina (Stamina + StaminaRecoveryPerSecond * Time.deltaTime, MaxStamina);
		}
		//Remap the stamina value to a percentage.
		StaminaPercentage = Stamina / MaxStamina;

		//Stop it from flying if out of stamina.
		if (Stamina == 0f && isFlying) {
			// The exact comparison works because checkStamina clamps to exactly 0; she lands on
			// the next Update.
			isFlying = false;
		}

        // For hurtInterval seconds after a hit she blinks: the body renderer toggles every blinkCD
        // seconds, at most about 20 times a second. After that, or when she is not invincible, the
        // renderer is forced back on.
        if (isInInvincible)
        {
            if (isInHiding)
            {
                // While she hides, the blinking pauses with the renderer that StartHiding enabled;
                // invincibility ends on the first Update after hiding if hurtInterval has passed.
                return;
            }
            if (Time.time - curTime < hurtInterval)
            {
                if (Time.time - blinkCurTime >= blinkCD)
                {
                    blinkCurTime = Time.time;
                    MeshBodyRender.enabled = !MeshBodyRender.enabled;
                }
            }
            else
            {
                isInInvincible = false;
            }
        }
        else
        {
            MeshBodyRender.enabled = true;
        }
	}

    /// <summary>
    /// Clamps stamina to the range 0 to maxStamina. Dropping below 0 sets the exhaust flag, and
    /// rising above max clears it, so a full pool ends any recovery.
    /// </summary>
    private float checkStamina(float stamina, float maxStamina) {
        if (stamina > maxStamina) {
            stamina = maxStamina;
            isRecoveringFromExhaust = false;
        } else if (stamina < 0f) {
            stamina = 0f;
            isRecoveringFromExhaust = true;
        }
        return stamina;
    }

	/// <summary>
	/// Lets her fall with gravity on and her capsule off; Fail puts her back at the start block 0.6
	/// s later and restores both. It does not set isDead.
	/// </summary>
	public void Death ()
	{
		rigidbody.useGravity = true;
		this.capsuleCollider.enabled = false;
		this.ModelAnimator.SetBool ("Moving", false);
		StartCoroutine (Fail ());
	}

	IEnumerator Fail ()
	{
		yield return new WaitForSeconds(0.6f);
		transform.position = HLSingleton<GameController1>.Instance.startBlock.position;
		this.capsuleCollider.enabled = true;
		this.rigidbody.useGravity=false;
	}

	private void OnTriggerEnter (Collider other)
	{
		if (isDead) {
			return;
		}
		if (other.gameObject.tag == "GroundCollider") {
		} 
        else if (other.gameObject.tag == "Water") {
            // Only a walking girl whose y is above waterHeight dies; a flying one crosses water.
            if (transform.position.y > waterHeight && !isFlying) {
                Death();
                return;
			}
		} 
        else if (other.gameObject.tag == "Star") {
			audioGainStar.Play ();
		}             
        else if (other.gameObject.tag == "BigDaddy")
        {        
        }
        else if (other.gameObject.tag == "Chest") {
			///目标收集 小女孩抬起提灯
			if (isPickUp == true) {
				// Bringing carried energy to the chest counts it there, lowers her arms and undoes
				// the carry slowdown: 1.5 * 100 / (100 - 50) = 3.
				chest_3.curEnergyCnt++;              
				pickUpEnergy.SetActive (false);
				PutDownAction ();
				SetGirlSpeed (Speed * (100) / (100 - pickUpSpeed));
				isPickUp = false;
				CollectionStars.AddStar (1);//目标收集操作
			}
		} 		
        else if (other.gameObject.name == "FinishBlock" && chest_3.curEnergyCnt >= chest_3.needEnergyCnt) {
			if (isPickUp == true) {
				Debug.LogWarning ("FinishBlock");
				// Each delivery adds one to the level's energy and refreshes the tip with the
				// needed and current counts.
				HLSingleton<GameController1>.Instance.curEnergy++;
				pickUpEnergy.SetActive (false);
				PutDownAction ();
				SetGirlSpeed (Speed * (100) / (100 - pickUpSpeed));
				finishTip.SetEnergyCount (HLSingleton<GameController1>.Instance.ExitlNeedEnergy, HLSingleton<GameController1>.Instance.curEnergy);
                
				isPickUp = false;

				CollectionStars.AddStar (1);
				audioPutIntPool.Play ();
			}
			// Once enough energy is in, the block's collider is turned off so the win runs once.
			// The cutscene starts and the game pauses with the pause menu hidden.
			if (isPickUp == false && HLSingleton<GameController1>.Instance.curEnergy >= HLSingleton<GameController1>.Instance.ExitlNeedEnergy) {
				other.gameObject.GetComponent<BoxCollider> ().enabled = false;
				StartCoroutine (CutScene ());

                TDGAMission.OnCompleted("tutorial 3");

                pauseUI.SetActive(false);
                HLSingleton<GameController1>.Instance.isGamePause = true;
			}
		}
	}

	/// <summary>
	/// Damage is dealt while she stays in contact, so an enemy that remains against her hurts again
	/// every hurtInterval. Each hit costs 2 HP, so 8 HP lasts four hits, and a hit lands only while
	/// HP is at least 2.
	/// </summary>
	private void OnTriggerStay (Collider other)
	{
        // No damage after a win or a loss, or while she is inside the box.
        if (smoothFollow.gameWin||smoothFollow.gameOver||isInHiding)
        {
            return;
        }
        if (other.gameObject.tag == "Enemy" && Time.time - curTime >= hurtInterval && !isInHiding)
        {
            curTime = Time.time;
            Debug.Log("hurt");
            if (HLSingleton<GameController1>.Instance.HP >= 2)
            {
                HLSingleton<GameController1>.Instance.HP -= 2;
                ModelAnimator.SetTrigger("HurtTrigger");
                isInInvincible = true;
            }
        }
        else
        {
        }
        // Checked on every stay with any collider; isFail makes GameOver run only once.
        if (HLSingleton<GameController1>.Instance.HP <= 0)
        {
            if (isFail)
            {
                return;
            }
            isFail = true;
            Debug.LogWarning("death");
            ModelAnimator.SetBool("IsDead", true);
            HLSingleton<GameController1>.Instance.GameOver();
                
            TDGAMission.OnFailed("tutorial 3", "角色死亡");
            
        }
	}

	/// <summary>
	/// Triggers the win, then after 0.5 s advances the saved guide progress and shows the restart
	/// button.
	/// </summary>
	IEnumerator CutScene ()
	{	
		WinAction ();
		yield return  new WaitForSeconds (0.5f);
        Singleton<GameDataManager>.Instance.CurRookieGuideProgress++;
        restartBtn.SetActive(true);

	}

	/// <summary>
	/// Waits 0.5 s after hiding, then ends the recording and starts the replay's inverse playback.
	/// </summary>
	public IEnumerator StartInverseReplay ()
	{
		yield return new WaitForSeconds (0.5f);
		HLSingleton<HLReplay_3>.Instance.StopRecord ();
		HLSingleton<HLReplay_3>.Instance.InverseReplay ();
	}

    private void StartInverse()
    {
        gameUI.SetActive(false);
        uiRoot.SetActive(false);
    }

	/// <summary>
	/// When inverse playback ends, the camera zooms back to its original distance; ZoomOutFinish
	/// then calls Switch.
	/// </summary>
	private void FinishInverseReplay ()
	{
        smoothFollow.ZoomOut (smoothFollow.OriginalDistance, Time.deltaTime * 20f);

        HLSingleton<GameController1>.Instance.charShadow.SpotLight.SetActive(true);
	}

    private void ZoomOutFinish()
    {
        Switch();
    }

    /// <summary>
    /// Completes the hand-off to the big daddy. It shows the UI, resumes the replay, activates and
    /// follows the big daddy, unpauses and allows input, and shows his action button, plus the
    /// weapon-change button if he has his second weapon.
    /// </summary>
    public void Switch()
    {
        gameUI.SetActive(true);
        uiRoot.SetActive(true);
        HLSingleton<HLReplay_3>.Instance.Resume();
        BigDaddy.SetActive(true);
        HLSingleton<GameController1>.Instance.isGamePause = false;
        smoothFollow.Target = BigDaddy;
        HLSingleton<GameController1>.Instance.CanOperate = true;
        BigDaddy.GetComponent<BigDaddy_3>().uiNormalActionBtn.gameObject.SetActive(true);

        if (BigDaddy.GetComponent<BigDaddy_3>().hasActiveSecondWeapon)
        {
            BigDaddy.GetComponent<BigDaddy_3>().changeweapon.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Eases y toward flyingHeight with a Lerp factor of deltaTime * flyingMultiplier, about 0.33
	/// at 30 fps, so from y 0 the first frame rises to about 0.17. A start above flyingHeight is
	/// cut straight down to it. Gravity stays off while flying, and StartFly is set only on the
	/// first flying frame.
	/// </summary>
	public void Flying ()
	{
		float height = Mathf.Lerp (transform.position.y, flyingHeight,
									Time.deltaTime * flyingMultiplier);
		if (height > flyingHeight) {
			height = flyingHeight;
		}
		rigidbody.useGravity = false;
		transform.position = new Vector3 (transform.position.x, height, transform.position.z);
		if (!inFlying) {
			ModelAnimator.SetBool ("StartFly", true);
		}

		windmill_Fly.gameObject.SetActive (true);
		windmill_Fly.SetBool ("Flying", true);
		inFlying = true;
	}

	/// <summary>
	/// Called on every grounded frame, so gravity and the hidden windmill are set again each frame.
	/// </summary>
	public void Landing ()
	{
		rigidbody.useGravity = true;
		ModelAnimator.SetBool ("StartFly", false);
		windmill_Fly.gameObject.SetActive (false);
		if (windmill_Fly.gameObject.activeSelf) {
			windmill_Fly.SetBool ("Flying", false);
		}
		inFlying = false;
	}

	public void WinAction ()
	{
		HLSingleton<GameController1>.Instance.GameWin ();
		ModelAnimator.SetBool ("IsOutLevel", true);
	}

	/// <summary>
	/// Puts her in the box: recording stops, she turns kinematic and visible, and the model and box
	/// animators enter InBox. The inverse replay and the box reset are scheduled, and isInHiding
	/// blocks input until StopHiding.
	/// </summary>
	public void StartHiding ()
	{
		HLSingleton<HLReplay_3>.Instance.StopRecord ();
	

		isInHiding = true;
		MeshBodyRender.enabled = true;
		GetComponent<Rigidbody> ().isKinematic = true;
		GameObject model = transform.FindChild ("Model").gameObject;
		Animator animator = model.GetComponent<Animator> ();
		animator.SetBool ("InBox", true);
        if (Box != null)
        {
		   Box.SetActive (true);
           Animator boxAnimator = Box.GetComponent<Animator>();
           boxAnimator.SetBool("InBox", true);
        }

		StartCoroutine (StartInverseReplay ());
        StartCoroutine(SetBoxPos());
	}
    /// <summary>
    /// After 1 s, snaps the box back to its parent's origin.
    /// </summary>
    IEnumerator SetBoxPos()
    {
        yield return new WaitForSeconds(1f);
        Box.transform.localPosition = Vector3.zero;
    }

	/// <summary>
	/// Leaves the box, restores physics and unpauses the game; it returns early if the Model child
	/// or its Animator is missing.
	/// </summary>
	public void StopHiding ()
	{

		isInHiding = false;
		GetComponent<Rigidbody> ().isKinematic = false;
		GameObject model = transform.FindChild ("Model").gameObject;
		if (model == null) {
			return;
		}
		Animator modelAnimator = model.GetComponent<Animator> ();
		if (modelAnimator == null) {
			return;
		}
		modelAnimator.SetBool ("InBox", false);
        if (Box != null)
        {
            Animator boxAnimator = Box.GetComponent<Animator>();
            boxAnimator.SetBool("InBox", false);
        } 
        Box.SetActive(false);   
		HLSingleton<GameController1>.Instance.isGamePause = false;
	}

	/// <summary>
	/// Clears AlreadyInBox before showing or hiding the box; does nothing without a Box.
	/// </summary>
	public void SetBoxActive (bool enable)
	{
        if (Box != null)
        {
            Animator boxAnimator = Box.GetComponent<Animator>();
            boxAnimator.SetBool("AlreadyInBox", false);
            Box.SetActive(enable);
        }
	}

	public void UninterruptableAnimationPlayStart (AnimatorStateInfo stateInfo)
	{
		ModelAnimator.SetBool ("UninterruptableAnimationPlaying", true);
	}

	public virtual void UninterruptableAnimationPlayFinished (AnimatorStateInfo stateInfo)
	{
		// Once she is dead the flag stays set.
		if (isDead) {
			return;
		}
		ModelAnimator.SetBool ("UninterruptableAnimationPlaying", false);
	}

    /// <summary>
    /// Switches the sky to night and swaps the day light for the night light.
    /// </summary>
    public void ConverToNight()
    {
        HLSingleton<HLSkySphereController>.Instance.BeginNight();
        MainLight.enabled = false;
        MainLight_Night.enabled = true;  
    }

    //a part of Pickups 
    //小女孩拿到石头之后 抬手

    public void PickUpEnergy() {
        // Only one energy can be carried. Picking one up plays the lift pose and slows her, e.g. 3
        // * (1 - 50 / 100) = 1.5.
        if (isPickUp == false)
        {
            PickUpAction();
            pickUpEnergy.SetActive(true);
            SetGirlSpeed(Speed * (1- pickUpSpeed/100f));
            isPickUp = true;
        }
    }

    /// <summary>
    /// Drops the carried energy as a new sphere at FaceTo, swapping its HLEnergySphere behaviour
    /// for EnergySphere_3. Speed is restored with the inverse of the carry factor.
    /// </summary>
    public void PutDownEnergy() {
        if (isPickUp == true)
        {
            if (pickUpEnergy == null)
                return;
            pickUpEnergy.SetActive(false);
            GameObject energy1 = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
            Destroy(energy1.GetComponent<HLEnergySphere>());
            energy1.AddComponent<EnergySphere_3>();
            energy1.transform.position = FaceTo.transform.position;
            energy1.transform.localRotation = Quaternion.identity;
            isPickUp = false;
            energy1.GetComponent<HLEnergySphere>().PutDown();//刷新友情特效
            SetGirlSpeed(Speed * (100) / (100 - pickUpSpeed));
        }
    }
    public void playGainEneryParticle()//获得石头之后，小女孩身上播也粒子特效
    {
        GameObject obj = Model.transform.Find("FX_Light_FindItem01").gameObject;
        obj.SetActive(true);
        obj.GetComponent<ParticleSystem>().Play();
    }

    public void PickUpAction() {
        ModelAnimator.SetFloat("Blend", 1);
        ModelAnimator.SetTrigger("PickUp");
        SetWindmillInHandActive(false);
    }

    public void PutDownAction() {
        ModelAnimator.SetFloat("Blend", 0);
        ModelAnimator.SetTrigger("PutDown");
        SetWindmillInHandActive(true);
    }

    /// <summary>
    /// windMill is the tagged pivot found in Awake; lifting energy hides it and putting energy down
    /// shows it.
    /// </summary>
    public void SetWindmillInHandActive(bool IsActive)
    {
        windMill.SetActive(IsActive);
    }

    /// <summary>
    /// InitialSpeed is kept equal to the new Speed, so both hold the carry-adjusted value.
    /// </summary>
    public void SetGirlSpeed(float val) {
        Speed = val;
        InitialSpeed = Speed;
    }

}
